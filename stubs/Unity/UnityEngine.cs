// Stand-in for the Unity engine (UnityEngine): not Unity, only the members that the game's scripts and the
// host example call, doing their plain work headless. The host example plays Unity's part around it: it builds
// the scene, runs the frames (Time, Input, Screen are set by it), plays the clips and reports the contacts.
// Sounds and opened links print a line; PlayerPrefs keeps its values in a file (PlayerPrefs.path).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public struct Vector2 {
  public float x, y;
  public Vector2(float x, float y) { this.x = x; this.y = y; }
  public float this[int i] { get => i == 0 ? x : y; set { if (i == 0) x = value; else y = value; } }
}

public struct Vector3 {
  public float x, y, z;
  public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
  public static Vector3 zero => new Vector3(0, 0, 0);
  public static Vector3 up => new Vector3(0, 1, 0);
  public static Vector3 down => new Vector3(0, -1, 0);
  public float this[int i] => i == 0 ? x : i == 1 ? y : z;
  public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
  public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
  public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
  public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
  public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
  public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
  public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion {
  public float x, y, z, w;
  public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
  public static Quaternion identity => new Quaternion(0, 0, 0, 1);
  public static Quaternion AngleAxis(float angle, Vector3 axis) {
    var n = axis * (1 / axis.magnitude);
    float h = angle * Mathf.Deg2Rad / 2, s = MathF.Sin(h);
    return new Quaternion(n.x * s, n.y * s, n.z * s, MathF.Cos(h));
  }
  // Unity's order: z first, then x, then y
  public static Quaternion Euler(Vector3 e) =>
    AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, new Vector3(0, 0, 1));
  public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
  public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
    a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
    a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
    a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
    a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
  public static Vector3 operator *(Quaternion q, Vector3 v) {
    var u = new Vector3(q.x, q.y, q.z);
    var t = Vector3.Cross(u, v) * 2;
    return v + t * q.w + Vector3.Cross(u, t);
  }
  public Vector3 eulerAngles => new Vector3(
    Deg(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
    Deg(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
    Deg(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
  static float Deg(float r) => ((r * Mathf.Rad2Deg) % 360 + 360) % 360;
}

public struct Color {
  public float r, g, b, a;
  public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public struct Color32 {
  public byte r, g, b, a;
  public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
  public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
}

public struct Rect {
  public float x, y, width, height;
  public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public static class Mathf {
  public const float PI = MathF.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
  public static int Abs(int v) => Math.Abs(v);
  public static float Abs(float v) => MathF.Abs(v);
  public static float Pow(float f, float p) => MathF.Pow(f, p);
  public static float Round(float f) => MathF.Round(f);
  public static float Sqrt(float f) => MathF.Sqrt(f);
  public static float Atan2(float y, float x) => MathF.Atan2(y, x);
  public static float Sign(float f) => f >= 0 ? 1 : -1;
}

public static class Random {
  static System.Random r = new System.Random();
  public static void InitState(int seed) => r = new System.Random(seed);
  /// <summary>
  /// Never returns 1, unlike Unity's Random.value, whose range includes 1.
  /// </summary>
  public static float value => r.NextSingle();
  public static int Range(int min, int max) => r.Next(min, max);
}

// set by the host each frame
public static class Time {
  public static float timeScale = 1, deltaTime, fixedDeltaTime = 0.02f, fixedTime, realtimeSinceStartup;
}

public enum KeyCode { Escape = 27 }

public static class Input {
  public static Vector3 mousePosition;
  public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
  public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public static class Screen {
  /// <summary>
  /// Fixed values, whereas Unity reports the device's display; scripts placing things by pixels see
  /// a 720 by 1280 screen at 320 dpi.
  /// </summary>
  public static int width = 720, height = 1280;
  public static float dpi = 320;
}

public enum SystemLanguage { English, ChineseSimplified, ChineseTraditional, Japanese }

public static class Application {
  public static event Action quitting;
  // the device's language, here from the environment's LANG
  public static SystemLanguage systemLanguage {
    get {
      string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
      return lang.StartsWith("zh_TW") ? SystemLanguage.ChineseTraditional : lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified
        : lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
    }
  }
  public static void Quit() { Console.WriteLine("application: quit"); quitting?.Invoke(); }
  public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
}

public static class PlayerPrefs {
  public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "playerprefs");
  static Dictionary<string, string> Read() =>
    File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
  public static bool HasKey(string key) => Read().ContainsKey(key);
  public static string GetString(string key) => Read().TryGetValue(key, out var v) ? v : "";
  public static void SetString(string key, string value) {
    var d = Read();
    d[key] = value;
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    File.WriteAllLines(path, d.Select(p => p.Key + "\t" + p.Value));
  }
}

public static class Resources {
  // the game's Resources folders are copied beside the assembly, as Unity packs them
  public static Object Load(string name) {
    string f = Directory.EnumerateFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), name + ".*").FirstOrDefault();
    return f == null ? null : f.EndsWith(".png") ? new Texture2D { name = name } : new AudioClip { name = name };
  }
}

public class Object {
  public virtual string name { get; set; }
  /// <summary>
  /// Only a null reference counts as false here, unlike Unity, where a destroyed object also
  /// compares as false.
  /// </summary>
  public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
  public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object {
    var g = ((GameObject)(Object)original).Clone(parent);
    g.name += "(Clone)";
    g.transform.position = position;
    g.transform.rotation = rotation;
    return (T)(Object)g;
  }
  /// <summary>
  /// Removes a GameObject at once, where Unity waits until after the current Update loop; any other
  /// Object, such as a component, is left as it is, though Unity would destroy it.
  /// </summary>
  public static void Destroy(Object o) => (o as GameObject)?.Remove();
}

public class GameObject : Object {
  public static List<GameObject> all = new List<GameObject>();
  internal List<Component> comps = new List<Component>();
  bool active = true;
  public Transform transform => (Transform)comps[0];
  public GameObject(string name, bool ui = false) {
    this.name = name;
    Attach(ui ? new RectTransform() : new Transform());
    all.Add(this);
  }
  Component Attach(Component c) { c.gameObject = this; comps.Add(c); return c; }
  public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
  public bool activeSelf => active;
  public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
  public void SetActive(bool value) {
    if (active == value) return;
    bool was = activeInHierarchy;
    active = value;
    if (was != activeInHierarchy) Toggle(value);
  }
  // OnEnable/OnDisable down the part of the tree whose activity changed; an Animator forgets its state when disabled
  void Toggle(bool on) {
    foreach (var c in comps.ToList())
      if (c is Animator a && !on) a.parameters.Clear();
      else if (c is Animation n && !on) n.isPlaying = false;
      else if ((c as Behaviour)?.enabled == true) Engine.Call(c, on ? "OnEnable" : "OnDisable");
    foreach (Transform t in transform)
      if (t.gameObject.active) t.gameObject.Toggle(on);
  }
  public T GetComponent<T>() where T : Component => comps.OfType<T>().FirstOrDefault();
  public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
  public T[] GetComponents<T>() where T : Component => comps.OfType<T>().ToArray();
  public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type));
  /// <summary>
  /// A method no component has is skipped silently, unlike Unity, whose default option logs an
  /// error when there is no receiver.
  /// </summary>
  public void SendMessage(string method, object value = null) {
    if (activeInHierarchy)
      foreach (var c in comps.ToList()) Engine.Call(c, method, value);
  }
  internal GameObject Clone(Transform parent) {
    var g = new GameObject(name) { active = active };
    g.comps.Clear();
    foreach (var c in comps) g.Attach(c.Copy());
    g.transform.SetParent(parent, false);
    foreach (Transform t in transform) t.gameObject.Clone(g.transform);
    return g;
  }
  internal void Remove() {
    all.Remove(this);
    transform.SetParent(null, false);
    foreach (Transform t in transform) t.gameObject.Remove();
  }
}

public class Component : Object {
  public GameObject gameObject { get; internal set; }
  public Transform transform => gameObject.transform;
  public override string name { get => gameObject.name; set => gameObject.name = value; }
  public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
  public Component GetComponent(Type type) => gameObject.GetComponent(type);
  // inactive children too: the pop-up dialog sets its buttons' labels before it shows them
  public Component GetComponentInChildren(Type type) {
    var c = GetComponent(type);
    foreach (Transform t in transform) c = c ?? t.GetComponentInChildren(type);
    return c;
  }
  internal virtual Component Copy() => (Component)MemberwiseClone();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
  public object StartCoroutine(IEnumerator routine) {
    if (Engine.Step(routine)) Engine.coroutines.Add((this, routine));
    // Returns null, where Unity returns a Coroutine handle that StopCoroutine accepts.
    return null;
  }
}

// the engine's own loop parts that the host drives: messages, coroutines, and the console for exceptions
public static class Engine {
  public static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
  static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
  static HashSet<string> logged = new HashSet<string>();
  public static void Call(Component c, string method, object value = null) {
    if (!(c is MonoBehaviour)) return;
    var key = (c.GetType(), method);
    if (!methods.TryGetValue(key, out var m))
      methods[key] = m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    try { m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
    catch (TargetInvocationException e) { Log(e.InnerException); }
  }
  public static void Log(Exception e) {
    if (logged.Add(e.Message)) Console.Error.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
  }
  internal static bool Step(IEnumerator r) => r.Current is WaitForSecondsRealtime w && w.keepWaiting || r.MoveNext();
  public static void RunCoroutines() {
    foreach (var c in coroutines.ToList()) {
      bool alive = false;
      try { alive = c.owner.gameObject.activeInHierarchy && GameObject.all.Contains(c.owner.gameObject) && Step(c.routine); }
      catch (Exception e) { Log(e); }
      if (!alive) coroutines.Remove(c);
    }
  }
}

public class WaitForSecondsRealtime {
  readonly float until;
  public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
  public bool keepWaiting => Time.realtimeSinceStartup < until;
}

public class Transform : Component, IEnumerable {
  List<Transform> children = new List<Transform>();
  Transform parentT;
  Quaternion rot = Quaternion.identity;
  public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
  public Quaternion localRotation {
    get => rot;
    set {
      float n = MathF.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
      rot = n > 0 ? new Quaternion(value.x / n, value.y / n, value.z / n, value.w / n) : Quaternion.identity;
    }
  }
  public Vector3 localEulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }
  public Transform parent => parentT;
  public Vector3 position {
    get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
    set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
  }
  public Quaternion rotation {
    get => parentT == null ? rot : parentT.rotation * rot;
    set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
  }
  public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
  public Vector3 TransformPoint(Vector3 p) {
    p = localPosition + rot * Vector3.Scale(localScale, p);
    return parentT == null ? p : parentT.TransformPoint(p);
  }
  public Vector3 InverseTransformPoint(Vector3 p) {
    p = Quaternion.Inverse(rot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
    return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
  }
  // only the form the scripts use: the local position, rotation and scale are kept
  public void SetParent(Transform p, bool worldPositionStays) {
    parentT?.children.Remove(this);
    parentT = p;
    p?.children.Add(this);
  }
  public void RotateAround(Vector3 point, Vector3 axis, float angle) {
    var q = Quaternion.AngleAxis(angle, axis);
    position = point + q * (position - point);
    rotation = q * rotation;
  }
  /// <summary>
  /// Only a direct child with exactly that name, unlike Unity's Find, which also takes a path such
  /// as "a/b".
  /// </summary>
  public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
  public Transform GetChild(int index) => children[index];
  public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
  internal override Component Copy() {
    var t = (Transform)base.Copy();
    t.children = new List<Transform>();
    t.parentT = null;
    return t;
  }
}

public class RectTransform : Transform {
  public Vector3 anchoredPosition3D;
  public Vector2 sizeDelta, anchorMin, anchorMax = new Vector2(1, 1);
}

public class Camera : Behaviour {
  public Rect rect = new Rect(0, 0, 1, 1), pixelRect;
  public float orthographicSize = 5;
  // the first active camera of the scene
  public static Camera main => GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
}

public class Material : Object { public Color color = new Color(1, 1, 1, 1); }

public class Renderer : Component {
  public Material material = new Material();
  internal override Component Copy() {
    var r = (Renderer)base.Copy();
    r.material = new Material { color = material.color };
    return r;
  }
}

public class Texture : Object { }
public class Texture2D : Texture { }
public class AudioClip : Object { }

public class AudioSource : Behaviour {
  public AudioClip clip;
  public bool loop, playOnAwake = true, isPlaying;
  public float volume = 1;
  public void Play() { isPlaying = true; Console.WriteLine($"sound: {clip?.name} plays{(loop ? ", looping" : "")}"); }
  public void Stop() { if (isPlaying) Console.WriteLine($"sound: {clip?.name} stops"); isPlaying = false; }
  public void PlayOneShot(AudioClip c, float volumeScale) => Console.WriteLine($"sound: {c?.name} at volume {volumeScale:0.##}");
}

public class Animator : Behaviour {
  internal Dictionary<string, float> parameters = new Dictionary<string, float>();
  float Get(string n) => parameters.TryGetValue(n, out var v) ? v : 0;
  public int GetInteger(string n) => (int)Get(n);
  public void SetInteger(string n, int v) => parameters[n] = v;
  public float GetFloat(string n) => Get(n);
  public void SetFloat(string n, float v) => parameters[n] = v;
  public bool GetBool(string n) => Get(n) != 0;
  public void SetTrigger(string n) => parameters[n] = 1;
  public void ResetTrigger(string n) => parameters[n] = 0;
}

public class AnimationState { public float time, speed = 1; }

public class Animation : Behaviour {
  Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
  public bool isPlaying;
  public AnimationState this[string n] => states.TryGetValue(n, out var s) ? s : states[n] = new AnimationState();
  public void Play() => isPlaying = true;
}

public enum ForceMode { Force, VelocityChange }

public class Rigidbody : Component {
  public Vector3 angularVelocity;
  /// <summary>
  /// The mode and the body's inertia are ignored and the torque lands on angular velocity at once,
  /// unlike Unity, where Force divides by inertia and scales by the step and only VelocityChange
  /// skips both.
  /// </summary>
  public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity = angularVelocity + torque;
}

public class Collider : Component { }
public class BoxCollider : Collider { public Vector3 size = new Vector3(1, 1, 1); }

public class Collision {
  public Vector3 relativeVelocity;
  public GameObject gameObject;
}
}
