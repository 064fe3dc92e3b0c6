// A whole jump, through the scene as the host builds it; and the rules the landing rests on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test begins with Start, which resets the game's statics and gives it its own saved data. It
/// then drives frames, taps and drags through host and reads back the statics of main and
/// skydragon_main and the named scene objects.
/// </summary>
public class JumpTests : Game {
  /// <summary>
  /// TrimEnd drops any trailing run of the letters f, t, m, p and h, so a label such as "120mph"
  /// parses as 120; a suffix with other letters is not removed.
  /// </summary>
  static float Number(string name) => float.Parse(Text(name).TrimEnd('f', 't', 'm', 'p', 'h'));

  [Fact]
  public void StartShowsTheGateWithTheJumpsNumberThenTheDiverGoesInAndTheJumpBegins() {
    // Saved(lall: 4) records four earlier jumps, so the gate is expected to show 5 for this one.
    Start(Saved(lall: 4));
    host.Tap("p0btn1");
    // At 0.5 s after the tap the gate is up but the jump has not begun; by 2 s in all it has,
    // which is why Jump waits 2 s.
    host.Wait(0.5f);
    Assert.True(Shown("gate"));
    Assert.Equal("5", Text("gaten"));
    Assert.False(main.gamestart || Shown("diver"));
    host.Wait(1.5f);
    Assert.False(Shown("gate"));
    Assert.True(main.gamestart && Shown("diver"));
  }

  [Fact]
  public void FreeFallShowsTimeHeightSpeedWindAndCloudsWhileTheLandingAreaDriftsToItsBounds() {
    Start();
    Jump();
    var ground = Host.Get("ground").transform;
    var from = ground.localPosition;
    var changes = new List<float>();
    var bars = new HashSet<string>();
    int clouds = 0;
    // wind and i are both floats declared in the for header. The loop runs 1500 frames and logs
    // Time.fixedTime at each frame where wind[0] differs from the frame before.
    for (float wind = skydragon_main.wind[0], i = 0; i < 1500; i++) {
      host.Frame();
      if (skydragon_main.wind[0] != wind) changes.Add(Time.fixedTime);
      wind = skydragon_main.wind[0];
      float height = Number("hbartxt");
      // Each bar colour is tagged with the height band it was seen in. Equality with exactly three
      // entries then means green appears only above 3000, yellow only between 2000 and 3000, and
      // red only at 2000 or below.
      bars.Add(host.View().Split("height bar: ")[1].Split('\n')[0] + (height > 3000 ? " above 3000" : height > 2000 ? " above 2000" : ""));
      // The peak number of cloudimg objects visible, with alpha above zero, in any single frame.
      clouds = Math.Max(clouds, GameObject.all.Count(g => g.name == "cloudimg" && g.GetComponent<Renderer>().material.color.a > 0));
    }
    // Every gap between consecutive wind changes must fall between 6 and 12.01 s. The next line
    // requires at least two changes, so the gap check is not passed vacuously.
    Assert.All(changes.Skip(1).Zip(changes, (b, a) => b - a), t => Assert.InRange(t, 6, 12.01f));
    Assert.NotEmpty(changes.Skip(1));
    Assert.Equal(new[] { "green above 3000", "yellow above 2000", "red" }, bars);
    Assert.InRange(Number("time"), 30, 30.5f);
    Assert.InRange(Number("fspeed"), 118, 122);
    Assert.EndsWith("(km/hr)", Text("wspeed"));
    Assert.Equal(3, clouds);
    Assert.NotEqual(from, ground.localPosition);
    Assert.Contains("sound: wind plays, looping\nsound: engine plays, looping", output.ToString());
    // Putting the ground at x 9.95 makes bgout true. The position is taken after a first short
    // wait, so the second wait shows the drift has stopped.
    ground.localPosition = new Vector3(9.95f, 0, 0);
    host.Wait(0.1f);
    var stopped = ground.localPosition;
    host.Wait(1);
    Assert.True(skydragon_main.bgout);
    Assert.Equal(stopped, ground.localPosition);
  }

  [Fact]
  public void DragsTurnSpeedUpAndSlowAndLettingGoReturnsThePose() {
    Start();
    Jump();
    var pose = Host.Get<Animator>("diver");
    var bg = Host.Get("bg").transform;
    // A horizontal drag held for 1 s turns bg about 10 degrees around y and sets pose s to 1.
    // Release resets s at once, and one more frame lets N's z rotation follow bg's y to 3
    // decimals.
    host.Press(360, 0);
    host.Wait(1);
    Assert.Equal(1, pose.GetInteger("s"));
    Assert.InRange(bg.localEulerAngles.y, 9.5f, 10.5f);
    host.Release();
    Assert.Equal(0, pose.GetInteger("s"));
    host.Frame();
    Assert.Equal(bg.localEulerAngles.y, Host.Get("N").transform.localEulerAngles.z, 3);
    // The target's world z before the forward drag. Holding (0, 640) for 1 s must pull it back by
    // more than one unit, set s to 3 and show speedup. The opposite drag sets s to 4 and hides
    // speedup.
    float ahead = (Host.Get("target").transform.position).z;
    host.Press(0, 640);
    host.Wait(1);
    Assert.Equal(3, pose.GetInteger("s"));
    Assert.True(Shown("speedup"));
    Assert.True(Host.Get("target").transform.position.z < ahead - 1);
    host.Release();
    host.Press(0, -640);
    host.Wait(0.5f);
    Assert.Equal(4, pose.GetInteger("s"));
    Assert.False(Shown("speedup"));
    host.Release();
    host.Tap("openpara");
    host.Wait(1.1f);
    // Once the parachute has had 1.1 s to open, the same horizontal drag gives pose 6 instead of
    // 1.
    host.Press(-360, 0);
    host.Wait(0.1f);
    Assert.Equal(6, pose.GetInteger("s"));
  }

  [Fact]
  public void TheParachuteButtonAppearsAndATapClicksOpensTheParachuteAndSlowsTheFall() {
    Start();
    Jump();
    // The button is hidden at first and shown after 10 s, while the fall speed is still 118 to
    // 122. A tap logs click0 and sets opened to 1; it becomes 2 after 1.1 s, and 10 s later the
    // speed is down to 11 to 13.
    Assert.False(Shown("openpara"));
    host.Wait(10);
    Assert.True(Shown("openpara"));
    Assert.InRange(Number("fspeed"), 118, 122);
    host.Tap("openpara");
    Assert.EndsWith("sound: click0 at volume 1\n", output.ToString());
    Assert.Equal(1, skydragon_main.opened);
    host.Wait(1.1f);
    Assert.Equal(2, skydragon_main.opened);
    host.Wait(10);
    Assert.InRange(Number("fspeed"), 11, 13);
  }

  // a player who watches the radar: turns until the target is straight ahead, moves until it is a little
  // ahead, and in the last approach goes forward onto it
  void SteerOntoTheTarget() {
    // The loop ends only when the landing panel shows. A target the steering never reaches would
    // keep it running.
    var bg = Host.Get("bg").transform;
    while (!Shown("landing")) {
      var d = Host.Get("target").transform.position - Host.Get("foot").transform.position;
      // d points from foot to target. bearing is 0 when the target lies straight along +z, and
      // away is the distance beyond one unit divided by bg's scale.
      float scale = bg.localScale.x, bearing = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, away = (d.magnitude - 1) / scale;
      // Branches are tried in order. When scale is above 8, the drag lasts in proportion to d.z:
      // 0.6 gives 0.4 s. Otherwise a turn lasts bearing/10 s capped at 1, so 25° gives 1 s and 5°
      // gives 0.5 s. A long forward drag lasts (away−0.7)/0.75 s capped at 1. A short one lasts
      // away·20 clamped to 0.1–1, so away 0.02 gives 0.4 s.
      if (scale > 8) { host.Drag(0, 300, d.z / 0.03f * 0.02f); host.Wait(3); }
      else if (Math.Abs(bearing) > 3 && d.magnitude > 0.5f) host.Drag(bearing > 0 ? -360 : 360, 0, Math.Min(Math.Abs(bearing) / 10, 1));
      else if (away > 1.5f) { host.Drag(0, 640, Math.Min((away - 0.7f) / 0.75f, 1)); host.Wait(1); }
      else if (away > 0) host.Drag(0, 42, Math.Clamp(away * 20, 0.1f, 1));
      else host.Wait(0.5f);
    }
  }

  [Fact]
  public void APlayerWhoSteersOntoTheTargetWithTheParachuteOpenMakesAPerfectLanding() {
    Start();
    Jump();
    // The parachute is opened 2 s into the fall, before any steering.
    host.Wait(2);
    host.Tap("openpara");
    SteerOntoTheTarget();
    // The extra 1.1 s lets the panel's clip finish before its text is read.
    host.Wait(1.1f);
    Assert.Contains("landingtxt: image PERFECT\nlandingtxt2: image PERFECT picture\nlandinginfo: \"You made a perfect landing！", host.View());
    // Only the second badge image, index 1, is checked, matching the saved badge string "1".
    Assert.Equal("lit", Lit("badge", 2).Split(' ')[1]);
    Assert.Contains("data[\"l1\"]=1;", PlayerPrefs.GetString("data"));
    Assert.Contains("data[\"badge\"]=\"1\";", PlayerPrefs.GetString("data"));
    Assert.Contains("ad: interstitial shown", output.ToString());
  }

  [Theory]
  [InlineData("targetouttarget0", 2, "PERFECT", "l1", 0)]
  [InlineData("targetout", 2, "EXCELLENT", "l2", 0)]
  [InlineData("", 1, "SAFE", "l3", 3)]
  [InlineData("target0targetout", 0, "FAILED", null, 5)]
  public void TheResultFollowsTheRingsUnderTheFootAndTheParachuteAndIsSaved(string rings, int opened, string result, string count, int minutes) {
    Start();
    Jump();
    Land(rings, opened);
    Assert.Equal(result, Host.Get<RawImage>("landingtxt").texture.name);
    // Reloading from PlayerPrefs means the asserts below check what was saved, not only what is in
    // memory.
    main.getdata();
    Assert.Equal(1, main.data["lall"]);
    // The three counts sum to 1 when a count is named and to 0 for FAILED, so exactly one count,
    // or none, moves per landing.
    Assert.Equal(new[] { "l1", "l2", "l3" }.Count(l => l == count), new[] { "l1", "l2", "l3" }.Sum(l => (int)main.data[l]));
    if (count != null) Assert.Equal(1, main.data[count]);
    Assert.Equal(minutes == 0, Host.Get<Button>("landingbtn2").interactable);
    Assert.Equal(minutes > 0, Shown("landinginfo2"));
    // lastjumpT minus now lies within 0.1 minute below the suspension length, so it holds the
    // moment when jumping is allowed again, not the moment of the landing.
    if (minutes > 0) Assert.InRange((DateTime.Parse((string)main.data["lastjumpT"]) - DateTime.Now).TotalMinutes, minutes - 0.1, minutes);
  }

  [Fact]
  public void ASuspensionCountsDownOnThePanelAndTheGateAndBeginNowEndsIt() {
    Start();
    Jump();
    Land("", 2);
    Assert.Matches("^02:5[89]$", Text("landinginfo3"));
    host.Tap("landingbtn2");
    Assert.Contains("landingbtn2 is disabled", output.ToString());
    host.Tap("landingbtn1");
    host.Wait(1);
    host.Tap("p0btn1");
    host.Wait(3);
    Assert.True(Shown("gate"));
    Assert.Matches("^02:5[89]$", Text("Ttoj"));
    Assert.False(main.gamestart);
    // setradok(false) hides playnow and setradok(true) brings it back; a frame of waiting follows
    // each call.
    Host.Get<main>("main").setradok(false);
    host.Wait(0.1f);
    Assert.False(Shown("playnow"));
    Host.Get<main>("main").setradok(true);
    host.Wait(0.1f);
    host.Tap("playnow");
    Assert.Contains("ad: rewarded ad shown", output.ToString());
    // The sleep lets 1.1 s of wall-clock time pass on top of the host's frames before the reward
    // is checked. After it, lastjumpT is cleared and the jump starts.
    Thread.Sleep(1100);
    host.Wait(2);
    Assert.Equal("", main.data["lastjumpT"]);
    Assert.False(Shown("Ttoj"));
    Assert.True(main.gamestart);
    Land("", 2);
    // The reward button on the panel ends a fresh suspension and re-enables continue.
    host.Tap("rewardbtn");
    Thread.Sleep(1100);
    host.Wait(0.1f);
    Assert.False(Shown("landinginfo2"));
    Assert.True(Host.Get<Button>("landingbtn2").interactable);
  }

  [Fact]
  public void AfterLandingContinueStartsTheNextJumpAndLeaveReturnsToTheMenu() {
    Start();
    Jump();
    Land("targetout", 2);
    host.Tap("landingbtn2");
    host.Wait(0.1f);
    // One landing is saved, so the next gate shows 2.
    Assert.Equal("2", Text("gaten"));
    Assert.False(Shown("landing"));
    host.Wait(2);
    Assert.True(main.gamestart);
    Land("targetout", 2);
    host.Tap("landingbtn1");
    host.Wait(1);
    Assert.Contains("p0btn1: \"START\"", host.View());
    Assert.False(Shown("backbtn"));
  }

  [Fact]
  public void BackDuringAJumpPausesAndAsksNoResumesYesLeaves() {
    Start();
    Jump();
    host.Back();
    host.Wait(1);
    Assert.Equal(0, Time.timeScale);
    Assert.Equal(new[] { "Want to leave the game?", "YES", "NO" }, new[] { Text("Text"), Text("yes"), Text("no") });
    Assert.True(Shown("Text") && Shown("msgbtn"));
    string time = Text("time");
    host.Wait(1);
    Assert.Equal(time, Text("time"));
    host.Tap("Button2");
    host.Wait(1);
    Assert.Equal(1, Time.timeScale);
    Assert.NotEqual(time, Text("time"));
    Assert.False(Shown("msgbtn"));
    host.Back();
    host.Wait(1);
    host.Tap("Button");
    host.Wait(1);
    Assert.False(main.gamestart);
    Assert.Contains("p0btn1: \"START\"", host.View());
  }

  [Fact]
  public void TheGroundSpinsWhatHitsItAndSoundsLouderTheHarderTheHitAgainstTheFirstHardOne() {
    Start();
    var g = Host.Get("ground").transform;
    // The ground is moved frame by frame, without a jump. The series yields sounds at volumes 1
    // and 0.18 and sets bound0 spinning.
    foreach (float x in new[] { 9.7f, 9.96f, 0, 9.85f, 9.96f }) {
      g.localPosition = new Vector3(x, 0, 0);
      host.Frame();
    }
    Assert.Contains("sound: ground0 at volume 1\n", output.ToString());
    Assert.Contains("sound: ground0 at volume 0.18\n", output.ToString());
    Assert.True(Host.Get<Rigidbody>("bound0").angularVelocity.magnitude > 0);
  }

  [Fact]
  public void BadgesAreEarnedAtTheirCounts() {
    Start();
    var sky = Host.Get<skydragon_main>("main");
    main.data["l2"] = 10;
    main.data["l1"] = 1;
    sky.checkbadge();
    Assert.Equal("021", main.data["badge"]);
    main.data["l2"] = 100;
    main.data["l1"] = 1000;
    main.data["lall"] = 999;
    sky.checkbadge();
    Assert.Equal("0214357", main.data["badge"]);
    main.data["lall"] = 1000;
    sky.checkbadge();
    Assert.Equal("lit lit lit lit lit lit lit lit", Lit("badge", 8));
  }

  [Theory]
  [InlineData(0, 0, 1.0008276f, 0)]
  [InlineData(3, 0, 1.0012413f, 0)]
  [InlineData(4, 0, 1.0006896f, 0)]
  [InlineData(0, 1, 1.010002f, -0.0002f)]
  [InlineData(0, 2, 1.0000827f, 0)]
  [InlineData(3, 2, 1.0001241f, 0)]
  [InlineData(4, 2, 1.000069f, 0)]
  public void TheFallSpeedIsCappedByThePoseAndTheCanopy(int pose, int opened, float maps, float g) {
    Start();
    Jump();
    var sky = Host.Get<skydragon_main>("main");
    Host.Get<Animator>("diver").SetInteger("s", pose);
    skydragon_main.opened = opened;
    sky.maps = 1.01f;
    host.Frame();
    Assert.Equal(maps, sky.maps, 6);
    Assert.Equal(g, skydragon_main.g);
  }
}
