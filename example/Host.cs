// The host example: Unity's part, plain. It builds the scene that the scripts look up, runs Unity's order
// (each component's Main() then Start(), FixedUpdate every 0.02 s of game time, Update, coroutines), plays the
// clips' curves and events, reports the contacts, wires the buttons as the scene would, reads the player's typed
// lines and shows the screen as text. README.md lists the lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host {
  /// <summary>
  /// One frame is 0.02 s of real time and also the fixed step, so Wait(1) runs 50 frames and at
  /// timeScale 1 each frame holds exactly one FixedUpdate.
  /// </summary>
  const float dt = 0.02f;
  /// <summary>
  /// Makes n copies of lines with each '#' replaced by the copy's index, joined by newlines:
  /// Repeat(2, " bound# X") gives " bound0 X" and " bound1 X", each keeping the indent it was
  /// written with.
  /// </summary>
  static string Repeat(int n, string lines) => string.Join("\n", Enumerable.Range(0, n).Select(i => lines.Replace("#", i.ToString())));
  // one object a line, indented under its parent, then its components; '-' starts it inactive
  static readonly string tree = $@"
main AudioSource main skydragon_main ads
camera Camera
 cloud cloud
  cloudimg Renderer
 touch skydragon_touch
CameraUI Camera
Cameratar Camera
radar
viewarea
bg
 ground ground BoxCollider
  target
   target0 BoxCollider
   targetout BoxCollider
{Repeat(4, " bound# BoxCollider Rigidbody skydragon_bounder")}
ball Animator
 diver Animator diver openpara
  foot foot BoxCollider
openpara parachute
ui0
 N
 wdir
 time Text
 hbar Image
  hbartxt Text
 fstitle Text
 fspeed Text
 wstitle Text
 wspeed Text
 speedup
 lifebar
  lifei Image
 -gate Animator gatescri
  gatetxt Text
  gaten Text
  Ttoj Text
   Ttojt Text
  -playnow Button
   playnowt Text
 -landing uibg
  landingtxt RawImage
  landingtxt2 RawImage
  landinginfo Text
  -landinginfo2 Text
   landinginfo3 Text
   -rewardbtn Button
    rewardbtnt Text
  landingbtn1 Button
   landingt1 Text
  landingbtn2 Button
   landingt2 Text
 p2
  p2titile Text
{Repeat(5, "  p2btn# Image Button\n   p2btnt# Text")}
  finger finger Animation RawImage
 p1
  p1titile Text
  p1btnttle Text
  p1btnt Text
  p2btnttle Text
  p2btnt Text
  p3btnttle Text
  p3btnt Text
  badgetitle Text
  badge badgenav Animation
{Repeat(8, "   badge# Image")}
  badget Text
  badgeprev Button
  badgenext Button
 p0
  p0btn1 Button Text
  p0btn2 Button Text
  p0btn3 Button Text
 backbtn Button
 msg Image
  Text Text
  msgbtn
   Button Button
    yes Text
   Button2 Button
    no Text
 testbg Image
  testt Text
 splash";
  /// <summary>
  /// Every Component class in the assemblies holding GameObject, main and ads, keyed by its bare
  /// class name, which is how the tree names components.
  /// </summary>
  static readonly Dictionary<string, Type> types = new[] { typeof(GameObject), typeof(main), typeof(ads) }
    .SelectMany(t => t.Assembly.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t)).ToDictionary(t => t.Name);
  static readonly string[] results = { "PERFECT", "EXCELLENT", "SAFE", "FAILED" };

  /// <summary>
  /// Object name to the action Tap runs for it, doing what the scene's click handler would; filled
  /// by Build.
  /// </summary>
  public Dictionary<string, Action> buttons;
  public bool quit;
  /// <summary>
  /// Gets OnMouseDrag each frame between Press and Release; null otherwise.
  /// </summary>
  GameObject dragging;
  /// <summary>
  /// Clocks in seconds for Clips: gateT, diverT and landingT count up while their object is active
  /// and drop to 0 when it is not; openT counts down from 1 after the open trigger.
  /// </summary>
  float fixedAcc, gateT, diverT, openT, landingT;
  /// <summary>
  /// Components that have had Main and Start; one that becomes active or enabled later gets both in
  /// the first frame it runs in.
  /// </summary>
  readonly HashSet<Component> started = new HashSet<Component>();
  /// <summary>
  /// Whether each ordered pair touched at the last physics step, so Enter and Exit go out only on a
  /// change.
  /// </summary>
  readonly Dictionary<(GameObject, GameObject), bool> contacts = new Dictionary<(GameObject, GameObject), bool>();
  readonly Dictionary<GameObject, Vector3> lastPos = new Dictionary<GameObject, Vector3>();

  public Host() { Application.quitting += () => quit = true; }

  public static GameObject Get(string name) => GameObject.all.FirstOrDefault(g => g.name == name);
  /// <summary>
  /// Unlike GameObject.Find, Get also finds inactive objects, the first in creation order; this
  /// typed form throws NullReferenceException when no object has the name.
  /// </summary>
  public static T Get<T>(string name) where T : Component => Get(name).GetComponent<T>();

  public void Build() {
    // Emptied first so the rebuild after a scene load starts with no objects, coroutines or
    // remembered contacts.
    GameObject.all.Clear();
    Engine.coroutines.Clear();
    contacts.Clear();
    // parents[d] holds the last object read at indent d, so a line at indent d hangs under
    // parents[d - 1]; the deepest indent in the tree is five.
    var parents = new Transform[8];
    foreach (var line in tree.Split('\n').Where(l => l.Trim() != "")) {
      var w = line.Trim().Split(' ');
      int depth = line.Length - line.TrimStart().Length;
      // ui0 and everything under it get a RectTransform, since for an indented line parents[0] is
      // its top-level ancestor; the '-' is cut from the name, so "-gate" is found as gate.
      var g = new GameObject(w[0].TrimStart('-'), w[0] == "ui0" || depth > 0 && parents[0].name == "ui0");
      g.transform.SetParent(depth > 0 ? parents[depth - 1] : null, false);
      parents[depth] = g.transform;
      // Each further word is a component class looked up in types; an unknown word throws
      // KeyNotFoundException.
      foreach (var t in w.Skip(1)) g.AddComponent(types[t]);
      // Deactivating after the components are added sends OnDisable to this object's enabled
      // scripts at once; its children come on later lines, so they join an inactive parent and get
      // nothing.
      if (w[0][0] == '-') g.SetActive(false);
    }
    // sizes and places: the landing area drifts between four bounds; the foot comes down on the target's rings
    // (the ground grows from 1.28 x 1.42 to 8 while 4300 ft are fallen, then the last 200 ft are the approach)
    Get("bg").transform.localScale = new Vector3(1.28f, 1.28f, 1.28f);
    Get<Renderer>("cloudimg").material.color = new Color(1, 1, 1, 0);
    // Each box is 100 high, so contacts are decided in x and z: the foot, 0.1 across, against
    // target0 at 0.05 and targetout at 0.15.
    foreach (var (n, s) in new[] { ("ground", 0.1f), ("target0", 0.05f), ("targetout", 0.15f), ("foot", 0.1f) })
      Get<BoxCollider>(n).size = new Vector3(s, 100, s);
    // Four thin walls 20 apart around bg's centre: bound0 and bound1 at x = 10 and -10, bound2 and
    // bound3 at z = 10 and -10, each 20.1 long so the corners close; bg's 1.28 scale then applies.
    for (int i = 0; i < 4; i++) {
      float at = i % 2 == 0 ? 10 : -10;
      Get("bound" + i).transform.localPosition = i < 2 ? new Vector3(at, 0, 0) : new Vector3(0, 0, at);
      Get<BoxCollider>("bound" + i).size = i < 2 ? new Vector3(0.1f, 100, 20.1f) : new Vector3(20.1f, 100, 0.1f);
    }
    // A red of 0.3 is below View's 0.6 threshold, so every badge starts dim.
    for (int i = 0; i < 8; i++) Get<Image>("badge" + i).color = new Color(0.3f, 0.3f, 0.3f, 1);
    // the serialized fields: objects by the fields' names, arrays by name and number
    foreach (var c in GameObject.all.SelectMany(g => g.GetComponents<MonoBehaviour>()))
      foreach (var f in c.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
        if (f.FieldType == typeof(GameObject)) f.SetValue(c, Get(f.Name == "gnd" ? "ground" : f.Name));
        else if (f.FieldType == typeof(GameObject[])) f.SetValue(c, Enumerable.Range(0, 8).Select(i => Get(f.Name + i)).TakeWhile(g => g).ToArray());
    var m = Get<main>("main");
    var sky = Get<skydragon_main>("main");
    var ad = Get<ads>("main");
    m.Amb = new[] { new AudioClip { name = "wind" }, new AudioClip { name = "engine" } };
    // Indices 0 to 3 are the results in order and 4 to 7 the same with " picture", so index 5 is
    // "EXCELLENT picture".
    sky.tex = results.Concat(results.Select(r => r + " picture")).Select(r => new Texture2D { name = r }).ToArray();
    sky.anitor = Get<Animator>("gate");
    buttons = new Dictionary<string, Action> {
      ["p0btn1"] = () => { sky.gameinit(); m.nav(-1); },
      ["p0btn2"] = () => m.nav(1),
      ["p0btn3"] = () => m.nav(2),
      ["backbtn"] = m.pageback,
      ["Button"] = m.gexit,
      ["Button2"] = m.resumef,
      ["landingbtn1"] = m.pageback,
      ["landingbtn2"] = () => { sky.gameinit(); sky.intro(); },
      ["badgeprev"] = () => Get<badgenav>("badge").nav(false),
      ["badgenext"] = () => Get<badgenav>("badge").nav(true),
      ["playnow"] = ad.showrad,
      ["rewardbtn"] = ad.showrad,
    };
    // frame is a fresh local each pass, so each closure keeps its own number: p2btn0 goes to frame
    // 0, p2btn3 to 210.
    for (int i = 0; i < 5; i++) {
      int frame = 70 * i;
      buttons["p2btn" + i] = () => Get<finger>("finger").toframe(frame);
    }
    // Only OnEnable is sent here; Main and Start follow in the first Frame.
    foreach (var c in GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()))
      Engine.Call(c, "OnEnable");
  }

  /// <summary>
  /// The object list is copied so scripts can add or remove objects meanwhile, but activity and
  /// enabled are tested as each object is reached.
  /// </summary>
  IEnumerable<MonoBehaviour> Running() =>
    GameObject.all.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(c => c.enabled);

  void Each(string method) {
    // Skips scripts whose object was destroyed earlier in the same pass.
    foreach (var c in Running())
      if (GameObject.all.Contains(c.gameObject)) Engine.Call(c, method);
  }

  public void Frame() {
    // Main and Start come before any FixedUpdate or Update of a script's first frame.
    foreach (var c in Running())
      if (started.Add(c)) { Engine.Call(c, "Main"); Engine.Call(c, "Start"); }
    // Real time advances whatever timeScale is, so WaitForSecondsRealtime ends even while paused
    // at timeScale 0.
    Time.realtimeSinceStartup += dt;
    // Scaled time piles up in fixedAcc and each full dt pays for one step: at timeScale 1 one step
    // a frame, at 0.5 one every second frame, at 0 none.
    for (fixedAcc += dt * Time.timeScale; fixedAcc >= dt; fixedAcc -= dt) {
      Time.fixedTime += dt;
      Time.deltaTime = dt;
      Each("FixedUpdate");
      Physics();
    }
    // Update and the clips see the scaled step, 0 while paused.
    Time.deltaTime = dt * Time.timeScale;
    dragging?.SendMessage("OnMouseDrag");
    Each("Update");
    Engine.RunCoroutines();
    Clips(Time.deltaTime);
    // A key counts as down for exactly one frame.
    Input.keysDown.Clear();
    // A requested scene load rebuilds everything only after the whole frame has run.
    if (SceneManager.loading != null) {
      SceneManager.loading = null;
      Build();
    }
  }

  public void Wait(float seconds) {
    // The frame count rounds to even on a tie: 0.01 s gives 0.5 and runs no frame; a quit stops it
    // between frames.
    for (int i = 0; i < Math.Round(seconds / dt) && !quit; i++) Frame();
  }

  void Try(Action a) {
    try { a(); } catch (Exception e) { Engine.Log(e); }
  }

  // a button only when it is active and interactable; any other object gets OnMouseDown and OnMouseUp
  public void Tap(string name) {
    var g = GameObject.Find(name);
    var b = g?.GetComponent<Button>();
    if (g == null) Console.WriteLine(name + " is not on the screen");
    else if (b == null) { g.SendMessage("OnMouseDown"); g.SendMessage("OnMouseUp"); }
    else if (b.interactable) Try(buttons[name]);
    else Console.WriteLine(name + " is disabled");
  }

  // a finger pressed at the screen's centre, moved by (dx, dy) pixels and held there
  public void Drag(float dx, float dy, float seconds) {
    // The pointer is already moved when the wait starts, so each frame of it sends OnMouseDrag at
    // the offset.
    Press(dx, dy);
    Wait(seconds);
    Release();
  }

  public void Press(float dx, float dy) {
    dragging = GameObject.Find("touch");
    // OnMouseDown sees the centre, 360, 640 on the 720 by 1280 screen; only then does the pointer
    // move by the offset.
    Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
    dragging.SendMessage("OnMouseDown");
    Input.mousePosition = Input.mousePosition + new Vector3(dx, dy, 0);
  }

  public void Release() {
    dragging.SendMessage("OnMouseUp");
    dragging = null;
  }

  public void Back() {
    // Escape is down for this one frame, since Frame clears keysDown at its end.
    Input.keysDown.Add(KeyCode.Escape);
    Frame();
  }

  void Clips(float t) {
    // the gate opens while gatespd > 0, then raises mgstart and hide
    var gate = Get("gate");
    // gatespd scales the gate's clock: it runs 1.5 units, 1.5 s at speed 1 or 0.75 s at speed 2,
    // then both messages go and the clock restarts.
    float spd = gate.GetComponent<Animator>().GetFloat("gatespd");
    if (!gate.activeInHierarchy) gateT = 0;
    else if (spd > 0 && (gateT += t * spd) >= 1.5f) {
      gateT = 0;
      gate.SendMessage("mgstart");
      gate.SendMessage("hide");
    }
    // the diver raises openstart soon after the jump begins, and paraopened a second after the open trigger
    var diver = Get("diver");
    var anim = diver.GetComponent<Animator>();
    if (!diver.activeInHierarchy) diverT = 0;
    else if (diverT < 2 && (diverT += t) >= 2) diver.SendMessage("openstart");
    // The open trigger is used up here and starts a 1 s countdown, so paraopened comes 50 frames
    // later.
    if (anim.GetBool("open")) {
      anim.ResetTrigger("open");
      openT = 1;
    }
    if (openT > 0 && (openT -= t) <= 0) diver.SendMessage("paraopened");
    // the landing panel, once shown
    var landing = Get("landing");
    if (!landing.activeInHierarchy) landingT = 0;
    else if (landingT < 1 && (landingT += t) >= 1) {
      landing.SendMessage("disani");
      landing.SendMessage("showiad");
    }
    // the badge strip moves anchorMin.x by -0.5 a second and raises anistop at each whole second
    var strip = Get("badge");
    var clip = strip.GetComponent<Animation>();
    var state = clip["badge"];
    if (clip.isPlaying && state.speed != 0) {
      // Crossing a whole second snaps onto it: at speed 1 a step from 0.99 to 1.01 snaps to 1 and
      // raises anistop, and the next step, 1 to 1.02, does not count again since was is not below
      // the floor; at speed -1 the ceiling plays that part.
      float was = state.time;
      state.time += t * state.speed;
      float edge = state.speed > 0 ? MathF.Floor(state.time) : MathF.Ceiling(state.time);
      bool whole = state.time == edge || (state.speed > 0 ? was < edge : was > edge);
      if (whole) state.time = edge;
      var rect = strip.GetComponent<RectTransform>();
      rect.anchorMin = new Vector2(-0.5f * state.time, rect.anchorMin.y);
      if (whole) strip.SendMessage("anistop");
    }
    if (Get<Animation>("finger").isPlaying) Get<RawImage>("finger").enabled = true;
  }

  // contacts from world positions and box sizes: a's centre inside b's box, grown by a's size
  static bool Touching(GameObject a, GameObject b) {
    // a's centre in b's local units, with b's scale divided out; a's world size is divided by b's
    // scale to match. A 0.1 box against a 0.05 box under scale 2 touches while |p.x| ≤ (0.05 + 0.1
    // / 2) / 2 = 0.05, 0.1 in world units; a's rotation is not counted.
    var p = b.transform.InverseTransformPoint(a.transform.position);
    var sa = Vector3.Scale(a.GetComponent<BoxCollider>().size, a.transform.lossyScale);
    var sb = b.GetComponent<BoxCollider>().size;
    var lb = b.transform.lossyScale;
    for (int i = 0; i < 3; i++)
      if (Math.Abs(p[i]) > (sb[i] + sa[i] / Math.Abs(lb[i])) / 2) return false;
    return true;
  }

  /// <summary>
  /// Movement since the last physics step per second: 0.1 in one step is 5 a second; zero before an
  /// object's first step.
  /// </summary>
  Vector3 Velocity(GameObject g) =>
    lastPos.TryGetValue(g, out var p) ? (g.transform.position - p) * (1 / dt) : Vector3.zero;

  void Contact(GameObject a, GameObject b, bool trigger) {
    // An inactive object never touches, so hiding either side ends a contact with an Exit.
    bool now = a.activeInHierarchy && b.activeInHierarchy && Touching(a, b);
    contacts.TryGetValue((a, b), out bool was);
    contacts[(a, b)] = now;
    if (now == was) return;
    string m = (trigger ? "OnTrigger" : "OnCollision") + (now ? "Enter" : "Exit");
    var v = Velocity(a) - Velocity(b);
    // A trigger passes the other object's Collider, a collision a Collision naming the other
    // object, both sides getting the same a-minus-b velocity; SendMessage reaches only active
    // objects.
    a.SendMessage(m, trigger ? b.GetComponent<Collider>() : new Collision { relativeVelocity = v, gameObject = b });
    b.SendMessage(m, trigger ? a.GetComponent<Collider>() : new Collision { relativeVelocity = v, gameObject = a });
  }

  void Physics() {
    foreach (var ring in new[] { "target0", "targetout" }) Contact(Get("foot"), Get(ring), true);
    var bodies = Enumerable.Range(0, 4).Select(i => Get("bound" + i)).Append(Get("ground")).ToList();
    for (int i = 0; i < 4; i++) Contact(bodies[i], bodies[4], false);
    foreach (var g in bodies) {
      var rb = g.GetComponent<Rigidbody>();
      // Only the walls have a Rigidbody, so the ground never turns; radians a second become
      // degrees for one step, applied on the left: 1 rad/s about y turns about 1.15° a step.
      if (rb) g.transform.localRotation = Quaternion.Euler(rb.angularVelocity * (Mathf.Rad2Deg * dt)) * g.transform.localRotation;
      lastPos[g] = g.transform.position;
    }
  }

  // what the player sees, as text
  public string View() {
    var sb = new StringBuilder();
    // Depth-first, one line per active object with something to show, each child after its parent.
    void Show(GameObject g) {
      if (!g.activeInHierarchy) return;
      var line = new List<string>();
      var text = g.GetComponent<Text>();
      if (text != null && text.text != "") line.Add('"' + text.text.Replace("\n", " / ") + '"');
      var button = g.GetComponent<Button>();
      if (button != null) line.Add(button.interactable ? "[button]" : "[button, disabled]");
      var raw = g.GetComponent<RawImage>();
      if (raw?.texture != null) line.Add("image " + raw.texture.name);
      // The finger clip's time in seconds times 60: 3.5 s reads as frame 210.
      if (g.name == "finger" && raw.enabled) line.Add($"demo at frame {g.GetComponent<Animation>()["finger"].time * 60:0}");
      var image = g.GetComponent<Image>();
      if (image != null && (g.name.StartsWith("badge") || g.name.StartsWith("p2btn"))) line.Add(image.color.r > 0.6f ? "lit" : "dim");
      if (line.Count > 0) sb.AppendLine(g.name + ": " + string.Join(" ", line));
      foreach (Transform t in g.transform) Show(t.gameObject);
    }
    if (Get("splash").activeSelf) sb.AppendLine("splash screen");
    // A menu page counts as shown when active with anchoredPosition3D.x at 0; without one the game
    // screen is drawn.
    var page = new[] { "p0", "p1", "p2" }.Select(Get).FirstOrDefault(p => p.activeInHierarchy && p.GetComponent<RectTransform>().anchoredPosition3D.x == 0);
    var overlays = new[] { "backbtn", "msg", "testbg" };
    if (page != null) Show(page);
    else {
      foreach (Transform t in Get("ui0").transform)
        if (!overlays.Contains(t.name) && !t.name.StartsWith("p")) Show(t.gameObject);
      var c = Get<Image>("hbar").color;
      // Red when green is below 0.5, else yellow when red is above 0.5, else green: (1, 0, 0) red,
      // (1, 1, 0) yellow, (0, 1, 0) green.
      sb.AppendLine($"compass: {Get("N").transform.localEulerAngles.z:0}°  wind direction: {Get("wdir").transform.localEulerAngles.z:0}°  height bar: {(c.g < 0.5f ? "red" : c.r > 0.5f ? "yellow" : "green")}");
      // Copied clouds keep this child's name, so they count too while their alpha is above 0.
      sb.AppendLine($"clouds in view: {GameObject.all.Count(g => g.name == "cloudimg" && g.activeInHierarchy && g.GetComponent<Renderer>().material.color.a > 0)}");
      if (Get("speedup").activeInHierarchy) sb.AppendLine("speed-up mark");
      if (Get("openpara").activeInHierarchy) sb.AppendLine("openpara: open-parachute button");
      var foot = Get("foot");
      if (foot.activeInHierarchy) {
        // d runs from foot to target, positive z ahead and positive x right: d = (-0.3, 0, 1.25)
        // reads "target 1.25 ahead, 0.30 left".
        var d = Get("target").transform.position - foot.transform.position;
        string[] poses = { "falling", "turn right", "turn left", "speed up", "slow down", "canopy right", "canopy left" };
        // opened + 1 picks the wording, so -1 reads never opened and 2 reads open.
        sb.AppendLine($"diver: {poses[Get<Animator>("diver").GetInteger("s")]}, parachute {new[] { "never opened", "closed", "opening", "open" }[skydragon_main.opened + 1]}");
        sb.AppendLine($"radar: target {Math.Abs(d.z):0.00} {(d.z >= 0 ? "ahead" : "behind")}, {Math.Abs(d.x):0.00} {(d.x >= 0 ? "right" : "left")}");
      }
    }
    foreach (var o in overlays) Show(Get(o));
    return sb.ToString();
  }

  public void Run(TextReader input) {
    string line;
    while (!quit && (line = input.ReadLine()) != null) {
      var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      float Number(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
      try {
        switch (w.FirstOrDefault()) {
          case null: break;
          case "tap": Tap(w[1]); break;
          case "drag": Drag(Number(1), Number(2), Number(3)); break;
          case "back": Back(); break;
          case "wait": Wait(Number(1)); break;
          case "screen": Console.Write(View()); break;
          case "quit": return;
          // A missing word, an unparsable number or an unknown first word prints the list of
          // lines; other exceptions are not caught here.
          default: throw new FormatException();
        }
      } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
        Console.WriteLine("lines: tap NAME | drag DX DY SECONDS | back | wait SECONDS | screen | quit");
      }
    }
  }

  public static void Main(string[] args) {
    if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
    var host = new Host();
    host.Build();
    // One frame first, so every active script has had Main and Start before the first screen.
    host.Frame();
    Console.Write(host.View());
    host.Run(Console.In);
  }
}
