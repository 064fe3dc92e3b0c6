// The tests' start: the game as the host example builds and runs it, started afresh for each test.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game {
  protected readonly Host host = new Host();
  protected readonly StringWriter output = new StringWriter();

  // the data as the game saves it
  protected static string Saved(int lall = 0, int l1 = 0, int l2 = 0, int l3 = 0, string badge = "", int ver = 20181015) =>
    $"data[\"ver\"]={ver};data[\"date\"]=0;data[\"lall\"]={lall};data[\"l1\"]={l1};data[\"l2\"]={l2};data[\"l3\"]={l3};data[\"lastjumpT\"]=\"\";data[\"badge\"]=\"{badge}\";";

  // the game's statics as a new process has them, taken before any test runs
  static readonly (FieldInfo field, object value)[] fresh = typeof(main).Assembly.GetTypes()
    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
    .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToArray();
  /// <summary>
  /// Collections are copied on every take so that one test's changes never reach the snapshot the
  /// next test restores. Other reference values are shared.
  /// </summary>
  static object Copy(object v) => v is System.Array a ? a.Clone() : v is Hashtable h ? new Hashtable(h)
    : v is UnityScript.Lang.Array u ? new UnityScript.Lang.Array((object[])u.ToBuiltin(typeof(object))) : v;

  // a new start of the app: the game's statics anew, its own saved data
  protected void Start(string saved = null, string lang = "en_US.UTF-8") {
    // Statics are restored before the scene is built, so nothing an earlier test set carries over.
    foreach (var (f, v) in fresh) f.SetValue(null, Copy(v));
    Time.timeScale = 1;
    Time.fixedTime = Time.realtimeSinceStartup = 0;
    Environment.SetEnvironmentVariable("LANG", lang);
    // A fresh file for each start, set before SetString writes the given save into it.
    PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "skydragon-tests", Guid.NewGuid().ToString());
    if (saved != null) PlayerPrefs.SetString("data", saved);
    // A fixed seed makes every run draw the same random values.
    UnityEngine.Random.InitState(1);
    // Printed sound, ad and link lines are captured in output for the tests to check.
    Console.SetOut(output);
    host.Build();
    host.Frame();
  }

  protected static string Text(string name) => Host.Get<Text>(name).text;
  protected static bool Shown(string name) => Host.Get(name).activeInHierarchy;
  /// <summary>
  /// A red channel above 0.6 counts as lit, so three images give, for example, "lit dim dim".
  /// </summary>
  protected static string Lit(string prefix, int n) =>
    string.Join(" ", Enumerable.Range(0, n).Select(i => Host.Get<Image>(prefix + i).color.r > 0.6f ? "lit" : "dim"));

  // START, the gate opens and the jump begins
  protected void Jump() {
    host.Tap("p0btn1");
    host.Wait(2);
    Assert.True(main.gamestart);
  }

  // the last frame of the approach, with the foot's rings and the parachute as given, then the panel's clip
  protected void Land(string tarhits, int opened) {
    var bg = Host.Get("bg").transform;
    bg.localScale = new Vector3(9, bg.localScale.y, 9);
    Host.Get("ball").transform.localScale = new Vector3(0.2f, 0.2f, 1);
    skydragon_main.tarhits = tarhits;
    skydragon_main.opened = opened;
    host.Frame();
    host.Wait(1.1f);
  }
}
