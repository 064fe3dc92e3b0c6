/*
 * Runs a page-based Unity UI: pages named p0, p1 and so on slide sideways, a modal message box
 * pops in and out, sounds play, and a few values are saved to PlayerPrefs. Animations are not
 * tweened live: ani precomputes one value per frame into the shared ania list, and Update applies
 * and drops one value each frame until the queue empties, then calls the completion action.
 * Navigation pushes an undo action onto backfun, which pageback (the back button or Escape) pops,
 * unless a game is running, in which case it pauses instead. Nearly all state is static, so any
 * script can call these members without holding a reference.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class main : MonoBehaviour {

  public  static float screenw, screenh;
  public  GameObject[] lifebar;
  public  static GameObject backbtn, msgo;
  public  static string data0;
  public  static GameObject[] p;
  public  static int curpage;
  public  static Array Tex;
  public  static float adh;
  public  static System.Collections.Hashtable data = new System.Collections.Hashtable();
  public  static bool gamestart;
  /// <summary>
  /// Stack of back actions: setpageback pushes one and pageback runs and pops the top one, hiding
  /// backbtn once the stack is empty.
  /// </summary>
  public  static Array backfun = new Array();
  public  static float temf;
  public  static string temt;
  public  static GameObject o;
  public  static Transform t;
  public  static AudioClip[] a;
  public  AudioClip[] Amb;
  public  static AudioSource[] aAmb;
  public  static GameObject testbg, testt;
  /// <summary>
  /// Each row holds one UI string in three languages; msg reads the quit prompt and its two button
  /// labels from mlan0 at indices 2, 3 and 4.
  /// </summary>
  public  static string[][] mlan0all = new string[][]{new string[] {"START", "開 始", "スタート"},new string[] {"RECORD", "紀 錄", "レコード"},new string[] {"Want to leave the game?", "要離開遊戲嗎?", "ゲームを離れますか？"},new string[] {"YES", "確 定", "はい"},new string[] {"NO", "取 消", "いいえ"},new string[] {"How to play", "操作方式", "遊び方"}};
  public  static string lan;
  /// <summary>
  /// Each entry is an Array of [target GameObject, property key, completion action or null, queue
  /// of per-frame values], built by ani and consumed by Update.
  /// </summary>
  public  static Array ania = new Array();
  public  static System.Action anifun, responsefun, pausef;
  public System.Action<string, double> getreward = delegate(string type, double amount) {};
  public static bool radok;
  public System.Action<bool> setradok = delegate(bool ok){ radok = ok; };
  public  static Array mlan0 = new Array();
  public  static System.Action<int> navfun = delegate(int n) {};

    
  /// <summary>
  /// Objects are looked up before being deactivated, because GameObject.Find only returns active
  /// objects.
  /// </summary>
  public virtual void Start() {
    backbtn = GameObject.Find("backbtn");
    backbtn.SetActive(false);
    testbg = GameObject.Find("testbg");
    testt = GameObject.Find("testt");
    // Enables the debug panel's components once, so test only has to activate the panel later.
    testbg.GetComponent<Image>().enabled = true;
    testt.GetComponent<Text>().enabled = true;
    testbg.SetActive(false);

    msgo = GameObject.Find("msg");
    msgo.SetActive(false);
    
    a = new AudioClip[]{(AudioClip)Resources.Load("click0"),(AudioClip)Resources.Load("ground0")};
    // Creates one looping AudioSource per clip in Amb, at volume 1.
    aAmb = new AudioSource[Amb.Length];
    int i;
    for (i = 0; i < Amb.Length; i++)
      aAmb[i] = addAmb(Amb[i],true,true,1);

    Tex = new Array(Resources.Load("greentable"));
    // Counts consecutive pages: if p0, p1 and p2 exist but p3 does not, p gets 3 slots; any page
    // after a gap in the numbering is left out.
    i = 0;
    while (GameObject.Find("p"+i))
      i+=1;
    p = new GameObject[i];
    for (i = 0; i < p.Length;i++) {
      p[i] = GameObject.Find("p"+i);
      p[i].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);
    }
    GameObject.Find("ui0").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);

    // Hides the splash after 3 real-time seconds.
    if (GameObject.Find("splash"))
      StartCoroutine(delay(()=>GameObject.Find("splash").SetActive(false),3));
    gamestart = false;
  }

  public virtual void Update() {
    if (Input.GetKeyDown(KeyCode.Escape))
      if (backfun.length > 0)
        pageback();
      else
        Application.Quit();
    if (ania.length > 0) {
      // Walks the list backwards so that RemoveAt does not skip the next entry.
      for (int i = ania.length - 1; i >= 0; i--) {
        UnityScript.Lang.Array o = (UnityScript.Lang.Array)ania[i];
        UnityScript.Lang.Array b = (UnityScript.Lang.Array)o[3];
        GameObject d = o[0] as GameObject;
        string e = o[1] as string;
        System.Action f;
        // Alpha goes into the Renderer's material when one exists, otherwise into the UI Image
        // colour.
        if (e == "a")
          if (d.GetComponent<Renderer>()) {
            Color c = d.GetComponent<Renderer>().material.color;
            c.a = (float)b[0];
            d.GetComponent<Renderer>().material.color = c;
            if (d.GetComponent<Image>())
              d.GetComponent<Image>().material = d.GetComponent<Renderer>().material; 
          } else {
            Color c = d.GetComponent<Image>().color;
            c.a = (float)b[0];
            d.GetComponent<Image>().color = c;
          }
        else if (e == "s")
          d.transform.localScale = (Vector3)b[0];
        else if (e == "p")
          d.transform.localPosition = (Vector3)b[0];
        else if (e == "ap")
          d.GetComponent<RectTransform>().anchoredPosition3D = (Vector3)b[0];
        else if (e == "uiy") {
          // Moves the top anchor to the value and keeps the anchored height: with anchors 0.4 to
          // 0.6 and a value of 0.8, anchorMax becomes 0.8 and anchorMin becomes 0.6.
          temf = (float)b[0];
          temf -= d.GetComponent<RectTransform>().anchorMax.y - d.GetComponent<RectTransform>().anchorMin.y;
          Vector2 c = d.GetComponent<RectTransform>().anchorMax;
          c.y = (float)b[0];
          d.GetComponent<RectTransform>().anchorMax = c;
          Vector2 c2 = d.GetComponent<RectTransform>().anchorMin;
          c2.y = temf;
          d.GetComponent<RectTransform>().anchorMin = c2;
        }
        // Drops the frame just applied; when the queue runs dry, the completion action runs and
        // the entry is removed.
        b.Shift();
        if (b.length == 0) {
          f = o[2] as System.Action;
          if (f != null)
            f(); 
          ania.RemoveAt(i);
        }
      }
    }
  }

  public virtual void nav(int pn) {
    Color c = msgo.GetComponent<Image>().color;
    c.a = 0;
    msgo.GetComponent<Image>().color = c;
    msgo.SetActive(false);

    // The page being left is captured now, because curpage only changes when the slide-out
    // animation finishes.
    int last = curpage;
    // The back action slides the old page in from -screenw, restores curpage and sends gend to the
    // "main" object when returning to page 0 or below.
    setpageback(()=>{
      ani(p[last],new Array("ap"),new Array(new Vector3(-screenw,0,0)),new Array(new Vector3(0,0,0)),800,0.8f,()=>{
        curpage = last;
        if (curpage <= 0)
          GameObject.Find("main").SendMessage("gend");
        if (pn > 0 && p[pn])
          p[pn].SetActive(false);
      });
    }); 
    // Page 0 is never activated or deactivated here, only moved.
    if (pn > 0 && p[pn])
      p[pn].SetActive(true);
    ani(p[curpage],new Array("ap"),new Array(new Vector3(0,0,0)),new Array(new Vector3(-screenw,0,0)),800,1.2f,()=>{
      curpage = pn;
      backbtn.SetActive(true);
      navfun(pn);
    });
  }
  /// <summary>
  /// Works like nav, but does not show backbtn or call navfun, uses shorter and steeper animations,
  /// and reloads the active scene when going back to page 0.
  /// </summary>
  public virtual void navnb/*without backbtn*/(int pn) {
    Color c = msgo.GetComponent<Image>().color;
    c.a = 0;
    msgo.GetComponent<Image>().color = c;
    msgo.SetActive(false);

    int last = curpage;
    setpageback(()=>{
      ani(p[last],new Array("ap"),new Array(new Vector3(-screenw,0,0)),new Array(new Vector3(0,0,0)),300,2,()=>{
        curpage = last;
        if (curpage == 0)
          SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        if (pn > 0 && p[pn])
          p[pn].SetActive(false);
      });
    }); 
    if (pn > 0 && p[pn])
      p[pn].SetActive(true);
    ani(p[curpage],new Array("ap"),new Array(new Vector3(0,0,0)),new Array(new Vector3(-screenw,0,0)),500,2,()=>{
      curpage = pn; 
    });
  }

  /// <summary>
  /// Recomputes the layout: adh is scaled from dp to pixels by dpi/160, so adh 50 at 320 dpi gives
  /// 100 px and shifts the camera rect down by 100/Screen.height. Pages are resized to screenw, and
  /// any page not at x 0 is moved to -screenw.
  /// </summary>
  public static void response() {
    screenw = Screen.width;
    screenh = Screen.height;
    temf = adh * (Screen.dpi/160);
    screenh -= Mathf.Abs(adh);
    Camera.main.rect = new Rect(0,-(temf)/Screen.height,1,1);
    for (int i = 0; i < p.Length; i++) {
      if (p[i]) {
      p[i].GetComponent<RectTransform>().sizeDelta = new Vector2(screenw,p[i].GetComponent<RectTransform>().sizeDelta.y);
      if (p[i].GetComponent<RectTransform>().anchoredPosition3D.x != 0)
        p[i].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-screenw,p[i].GetComponent<RectTransform>().anchoredPosition3D.y,p[i].GetComponent<RectTransform>().anchoredPosition3D.z);
      }
    }
    GameObject.Find("ui0").GetComponent<RectTransform>().sizeDelta = new Vector2(screenw,GameObject.Find("ui0").GetComponent<RectTransform>().sizeDelta.y);
    if (responsefun!=null) responsefun();
  }

  /// <summary>
  /// Waits in real time, so it still fires while Time.timeScale is 0.
  /// </summary>
  public static IEnumerator delay(System.Action fun, float t) {
    yield return new WaitForSecondsRealtime(t);
    if (fun!=null) fun();
  }
  public virtual void gstart(bool b) {
    Time.timeScale = 1;
    gamestart = b;
  }
  public virtual void gexit() {
    Time.timeScale = 1;
    // gamestart is cleared before pageback runs, so pageback pops the back stack instead of
    // pausing again.
    gamestart = false;
    msgoff(()=>{
      pageback(); 
    });
  }
  public virtual void retry() {
    SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
  }

  public virtual void pageback() {
    // While a game is running, back pauses the game through pausef instead of leaving the page.
    if (gamestart) {
      Time.timeScale = 0;
      pausef();
    } else {
      System.Action fun = backfun[backfun.length-1] as System.Action;
      fun();
      backfun.pop();
      if (backfun.length == 0)
        backbtn.SetActive(false);
    }
  }
  public virtual void resumef() {
    // Restores the volume of the first two ambient sources, so Amb needs at least two clips.
    aAmb[0].volume = aAmb[1].volume = 1;
    msgoff(null);
    Time.timeScale = 1;
  }
  /// <summary>
  /// Each of o, s, f and t can be a single value or an Array; s, f and t are matched by index, and
  /// every property is applied to every object. Frames = |time| / 66, one per Update call, so 800
  /// gives 12 frames. Frame k gets from + (to - from) * (k/frames)^ease, so an ease above 1 starts
  /// slowly.
  /// </summary>
  public static void ani(object o,object s,object f,object t,int time,float ease,System.Action fun) {
    if (o.GetType().ToString() != "UnityScript.Lang.Array")
      o = new Array(o);
    GameObject[] o2 = (GameObject[])((Array)o).ToBuiltin(typeof(GameObject));
    if (s.GetType().ToString() != "UnityScript.Lang.Array")
      s = new Array(s);
    string[] s2 = (string[])((Array)s).ToBuiltin(typeof(string));
    if (f.GetType().ToString() != "UnityScript.Lang.Array")
      f = new Array(f);
    Array f2 = (Array)f;
    if (t.GetType().ToString() != "UnityScript.Lang.Array")
      t = new Array(t);
    Array t2 = (Array)t;

    int frames = Mathf.Abs(time) / 66;
    for (int i = 0; i < o2.Length; i++)
      for (int j = 0; j < s2.Length; j++) {
        // Only the last object/property pair carries the completion action, so it runs once for
        // the whole call.
        UnityScript.Lang.Array t0 = new Array(o2[i],s2[j],i == o2.Length-1 && j == s2.Length-1 ? fun : null);

        // From and to values must be boxed float or Vector3; any other type fails the cast.
        bool isv3 = f2[j].GetType().ToString() == "UnityEngine.Vector3";
        float from = 0;
        float to = 0;
        float d = 0;
        Vector3 from3 = default(Vector3);
        Vector3 to3 = default(Vector3);
        Vector3 d3 = default(Vector3);
        if (isv3) {
          from3 = (Vector3)f2[j];
          to3 = (Vector3)t2[j];
          d3 = to3 - from3;
        } else {
          from = (float)f2[j];
          to = (float)t2[j];
          d = to - from;
        }
        Array t1 = new Array();
        for (int k = 1; k <= frames; k++)
          if (!isv3)
            t1.Add(from + d * Mathf.Pow(k/(frames*1f),ease));
          else {
            t1.Add(from3 + d3 * Mathf.Pow(k/(frames*1f),ease));
            // A negative time adds two Vector3 frames that overshoot and settle: for a scale from
            // 0.6 to 1 over 7 frames, about 1.057 and then 1 are appended.
            if (k == frames && time < 0) {
              t1.Add(from3 + d3 * ((k+1) / (frames*1f)));
              t1.Add(from3 + d3 * (k / (frames*1f)));
            }
          }
        t0.Add(t1);
        ania.Add(t0);
      }
  }
  
  /// <summary>
  /// Parses entries like data["score"]=12;data["name"]="ab"; into data, giving the int 12 and the
  /// string ab. Quoted values become strings and all other values go through int.Parse. When
  /// nothing is saved yet, data0 is stored first.
  /// </summary>
  public static void getdata() {
    if (!PlayerPrefs.HasKey("data"))
      PlayerPrefs.SetString("data",data0);
    string[] entries = PlayerPrefs.GetString("data").Split(';');
    string valueText = string.Empty;
    foreach (string entry in entries) {
      if (!string.IsNullOrEmpty(entry)) {
        valueText = strfromto(entry,"=",null);
        object value = null;
        if (valueText.IndexOf("\"") != -1)
          value = valueText.Substring(1,valueText.Length-2);
        else
          value = int.Parse(valueText);
        data[strfromto(entry,"[","]").Replace("\"",string.Empty)]
          = value;
      }
    }
  }
  /// <summary>
  /// Returns the text between the first occurrences of from and to, where a null or empty marker
  /// means the start or end of t. Start skips exactly one character past from, so from is expected
  /// to be a single character.
  /// </summary>
  public static string strfromto(string t,string from,string to) {
    int start = string.IsNullOrEmpty(from) ? 0 : t.IndexOf(from)+1;
    int end = string.IsNullOrEmpty(to) ? t.Length : t.IndexOf(to);
    return t.Substring(start,end-start);
  }
  public static void savedata() {
    string saved = string.Empty;
    string quote;
    foreach (object key in data.Keys) {
      // Strings are quoted so getdata reads them back as strings; any other value is written with
      // its ToString and is read back by int.Parse.
      quote = (data[key].GetType() == typeof(string)) ? "\"" : string.Empty;
      saved += "data[\"" + key + "\"]=" + quote + data[key] + quote+";";
    }
    PlayerPrefs.SetString("data",saved);
  }
  /// <summary>
  /// Clones the existing lifei icon n - 1 times under lifebar, giving n icons in all; an n of 1 or
  /// less adds none.
  /// </summary>
  public static void lifeinit(int n) {
    for (int i = 1; i < n; i++)
      Instantiate(GameObject.Find("lifei"),GameObject.Find("lifei").transform.position,GameObject.Find("lifei").transform.rotation,GameObject.Find("lifebar").transform);
  }
  /// <summary>
  /// Shows the debug panel; cls replaces its text, otherwise t is appended as a new line.
  /// </summary>
  public static void test(string t,bool cls) {
    testbg.SetActive(true);
    if (cls) testt.GetComponent<Text>().text = t;
    else testt.GetComponent<Text>().text += t + "\n";
  }

  public virtual void test2(string t,bool cls) {
    testbg.SetActive(true);
    if (cls) testt.GetComponent<Text>().text = t;
    else testt.GetComponent<Text>().text += t + "\n";
  }
  /// <summary>
  /// n indexes the clips loaded in Start: 0 is click0 and 1 is ground0.
  /// </summary>
  public static void playaudio(int n,float v) {
    GameObject.Find("main").GetComponent<AudioSource>().PlayOneShot(a[n],v);
  }
  public virtual AudioSource addAmb(AudioClip clip,bool loop,bool playAwake,float vol) {
    AudioSource audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
    audioSource.clip = clip;
    audioSource.loop = loop;
    audioSource.playOnAwake = playAwake;
    audioSource.volume = vol;
    return audioSource;
  }
  public virtual void openurl(string url) {
    Application.OpenURL(url);
  }
  public virtual void setpageback(System.Action fun) {
    backfun.push(fun);
  }
  /// <summary>
  /// Hides every child of the box, sets text and anchors for the type, then fades alpha from 0 to 1
  /// and scales from 0.6 to 1. The children reappear only when the animation ends, through fun2.
  /// p["s"] and p["e"] set the duration and ease; when they are missing or zero, -500 (7 frames
  /// with overshoot) and 2 are used.
  /// </summary>
  public static void msg(string tp,string txt,System.Action fun,System.Collections.Hashtable p) {
    //approx point/UISize = dp
    Transform ok;
    Transform no;
    Color c = msgo.GetComponent<Image>().color;
    c.a = 0;
    msgo.GetComponent<Image>().color = c;
    ok = msgo.transform.Find("msgbtn").transform.Find("Button");
    no = msgo.transform.Find("msgbtn").transform.Find("Button2");
    msgo.SetActive(true);
    System.Action fun2 = null;
    foreach (Transform o in msgo.transform)
      o.gameObject.SetActive(false);
    switch (tp) {
      case "popmsg":
          msgo.transform.Find("Text").GetComponent<Text>().text = txt;
          msgo.GetComponent<RectTransform>().anchorMin = new Vector2(msgo.GetComponent<RectTransform>().anchorMin.x, 0.4f);
          msgo.GetComponent<RectTransform>().anchorMax= new Vector2(msgo.GetComponent<RectTransform>().anchorMax.x, 0.6f);
        fun2 = ()=>{
          msgo.transform.Find("Text").gameObject.SetActive(true);
        };
        // Being static, it borrows the "main" object's MonoBehaviour to run the auto-close
        // coroutine after 3 seconds.
        GameObject.Find("main").GetComponent<MonoBehaviour>().StartCoroutine(delay(()=>{
          msgoff(null); 
        },3));
      break;
      case "quit":
          msgo.transform.Find("Text").GetComponent<Text>().text = (string)mlan0[2];
          msgo.GetComponent<RectTransform>().anchorMin = new Vector2(msgo.GetComponent<RectTransform>().anchorMin.x, 0.4f);
          msgo.GetComponent<RectTransform>().anchorMax= new Vector2(msgo.GetComponent<RectTransform>().anchorMax.x, 0.6f);
        fun2 = ()=>{
          ((Text)ok.GetComponentInChildren(typeof(Text))).text = (string)mlan0[3];
          ((Text)no.GetComponentInChildren(typeof(Text))).text = (string)mlan0[4];
          msgo.transform.Find("Text").gameObject.SetActive(true);
          msgo.transform.Find("msgbtn").gameObject.SetActive(true);
        };
      break;
    }
    ani(msgo,new Array("a","s"),new Array(0f,new Vector3(0.6f,0.6f,0.6f)),new Array(1f,new Vector3(1,1,1)),System.Convert.ToInt32(p["s"]) != 0 ? System.Convert.ToInt32(p["s"]) : -500,System.Convert.ToSingle(p["e"]) != 0 ? System.Convert.ToSingle(p["e"]) : 2,()=>{
      if (fun2 != null) fun2();
    });
  }

  /// <summary>
  /// Hides the children at once, then fades alpha from 1 to 0 linearly over 7 frames; the box
  /// object itself stays active.
  /// </summary>
  public static void msgoff(System.Action fun) {
    foreach (Transform o in msgo.transform)
      o.gameObject.SetActive(false);
    ani(msgo,new Array("a"),new Array(1.0f),new Array(0.0f),500,1,fun);
  }

  public virtual void Main() {
    // Stores the system language's enum name, such as "English".
    lan = Application.systemLanguage.ToString();
  }
}
