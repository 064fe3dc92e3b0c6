// The menu side and main's other calls, through the scene as the host builds it; and the tweens and back stack under them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Each test starts the app afresh through Start and then reads texts, visibility and main's
/// statics.
/// </summary>
public class MenuTests : Game {
  [Theory]
  [InlineData("en_US.UTF-8", "START", "RECORD", "How to play")]
  [InlineData("zh_TW.UTF-8", "開 始", "紀 錄", "操作方式")]
  [InlineData("ja_JP.UTF-8", "スタート", "レコード", "遊び方")]
  public void StartUpShowsTheSplashThenTheMenuInTheSystemLanguageWithTheSavedData(string lang, string start, string record, string howto) {
    // The lang value is set as LANG before the build, and that choice selects the menu's language.
    // The splash is gone by 3 s.
    Start(Saved(l1: 4, l2: 2), lang);
    Assert.True(Shown("splash"));
    host.Wait(3);
    Assert.False(Shown("splash"));
    Assert.Equal(new[] { start, record, howto }, new[] { Text("p0btn1"), Text("p0btn2"), Text("p0btn3") });
    Assert.Equal(new object[] { 4, 2 }, new[] { main.data["l1"], main.data["l2"] });
    // The first page's width is expected to match the screen's width.
    Assert.Equal(UnityEngine.Screen.width, Host.Get<RectTransform>("p0").sizeDelta.x);
  }

  [Fact]
  public void PagesSlideInWithTheBackButtonAndBackReturnsOrQuits() {
    Start();
    host.Tap("p0btn2");
    host.Wait(1);
    Assert.Contains("p1titile: \"RECORDS\"", host.View());
    Assert.True(Shown("backbtn"));
    host.Back();
    host.Wait(1);
    Assert.Contains("p0btn1: \"START\"", host.View());
    Assert.False(Shown("backbtn") || Shown("p1"));
    host.Tap("p0btn3");
    host.Wait(1);
    Assert.Contains("p2titile: \"How to play\"", host.View());
    host.Tap("backbtn");
    host.Wait(1);
    Assert.False(Shown("p2"));
    Assert.False(host.quit);
    host.Back();
    Assert.True(host.quit);
  }

  [Fact]
  public void HowToPlayLightsTheTappedControlAndMovesTheFingerThereUntilOpenedAgain() {
    Start();
    host.Tap("p0btn3");
    host.Wait(1);
    Assert.Equal(5, Host.Get("p2").transform.Cast<Transform>().Count(t => t.name.StartsWith("p2btn")));
    host.Tap("p2btn3");
    host.Wait(0.1f);
    Assert.Equal("dim dim dim lit dim", Lit("p2btn", 5));
    Assert.Contains("finger: demo at frame 210", host.View());
    host.Back();
    host.Wait(1);
    host.Tap("p0btn3");
    host.Wait(1);
    Assert.Equal("dim dim dim dim dim", Lit("p2btn", 5));
    Assert.DoesNotContain("finger", host.View());
  }

  [Fact]
  public void RecordsShowTheCountsAndEarnedBadgesAndTheArrowsBrowseTheBadgesBetweenTheEnds() {
    Start(Saved(lall: 20, l1: 3, l2: 12, l3: 5, badge: "02"));
    host.Tap("p0btn2");
    host.Wait(1);
    Assert.Equal(new[] { "3", "12", "5" }, new[] { Text("p1btnt"), Text("p2btnt"), Text("p3btnt") });
    Assert.Equal("lit dim lit dim dim dim dim dim", Lit("badge", 8));
    host.Tap("badgeprev");
    host.Wait(1.1f);
    Assert.Equal("First excellent landing", Text("badget"));
    var names = new List<string>();
    for (int i = 0; i < 8; i++) {
      host.Tap("badgenext");
      host.Wait(1.1f);
      names.Add(Text("badget"));
    }
    Assert.Equal(new[] { "First perfect landing", "Ten excellent landings", "Ten perfect landing", "100 excellent landings",
      "100 perfect landings", "？？？？？", "？？？？？", "？？？？？" }, names);
    Assert.Equal(-3.5f, Host.Get<RectTransform>("badge").anchorMin.x);
  }

  [Fact]
  public void TheFrameworkCallsOnMainWork() {
    Start();
    var m = Host.Get<main>("main");
    main.msg("popmsg", "Hello", null, new Hashtable());
    host.Wait(0.5f);
    Assert.Contains("Text: \"Hello\"", host.View());
    host.Wait(3);
    Assert.DoesNotContain("Hello", host.View());
    main.test("debug", true);
    m.test2("more", false);
    Assert.Equal("debugmore\n", Text("testt"));
    Assert.True(Shown("testbg"));
    m.openurl("https://example.org/skydragon");
    m.addAmb(new AudioClip { name = "rain" }, true, false, 0.5f).Play();
    main.playaudio(1, 0.25f);
    Assert.Contains("open url: https://example.org/skydragon\nsound: rain plays, looping\nsound: ground0 at volume 0.25", output.ToString());
    Host.Get("lifebar").SetActive(true);
    main.lifeinit(3);
    Assert.Equal(3, Host.Get("lifebar").transform.Cast<Transform>().Count());
    var before = Host.Get("main");
    // retry makes a new main object by the next frame. navnb(1) keeps the same one, but a Back
    // after it rebuilds main and shows the splash.
    m.retry();
    host.Frame();
    Assert.NotSame(before, Host.Get("main"));
    before = Host.Get("main");
    Host.Get<main>("main").navnb(1);
    host.Wait(1);
    Assert.Same(before, Host.Get("main"));
    host.Back();
    host.Wait(1);
    Assert.NotSame(before, Host.Get("main"));
    Assert.True(Shown("splash"));
  }

  [Fact]
  public void ATweenStepsToItsEndValuesThenCallsBackOnce() {
    Start();
    int calls = 0;
    var msg = Host.Get("msg");
    msg.SetActive(true);
    main.ani(msg, new Array("a", "s"), new Array(0f, new Vector3(0, 0, 0)), new Array(1f, new Vector3(2, 2, 2)), 660, 1, () => calls++);
    host.Frame();
    Assert.Equal(0.1f, Host.Get<Image>("msg").color.a, 3);
    host.Wait(0.2f);
    Assert.Equal(1f, Host.Get<Image>("msg").color.a);
    Assert.Equal(2f, msg.transform.localScale.x);
    Assert.Equal(1, calls);
    Assert.Equal(0, main.ania.length);
  }

  [Fact]
  public void TheBackStackRunsTheLastPushedFirstAndHidesTheButtonWhenEmpty() {
    Start();
    var m = Host.Get<main>("main");
    var order = new List<int>();
    main.backbtn.SetActive(true);
    m.setpageback(() => order.Add(1));
    m.setpageback(() => order.Add(2));
    m.pageback();
    Assert.True(Shown("backbtn"));
    m.pageback();
    Assert.Equal(new[] { 2, 1 }, order);
    Assert.False(Shown("backbtn"));
  }
}
