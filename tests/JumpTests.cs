// Jobs 5-13: a whole jump, through the scene as the host builds it; and the rules the landing rests on.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JumpTests : Game {
  // a player who watches the radar: turns until the target is straight ahead, moves until it is a little
  // ahead, and in the last approach goes forward onto it
  void SteerOntoTheTarget(int seed) {
    var bg = Host.Get("bg").transform;
    while (!Shown("landing")) {
      var d = Host.Get("target").transform.position - Host.Get("foot").transform.position;
      float scale = bg.localScale.x, bearing = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, away = (d.magnitude - 1) / scale;
      System.IO.File.AppendAllText("/tmp/ap.log", $"{seed} {Time.fixedTime:0.0} d={d} b={bearing:0} sc={bg.localScale.x:0.00} op={skydragon_main.opened} bgout={skydragon_main.bgout} h={Text("hbartxt")} t={skydragon_main.tarhits}\n");
      if (scale > 8) { host.Drag(0, 300, d.z / 0.03f * 0.02f); host.Wait(3); }
      else if (Math.Abs(bearing) > 3 && d.magnitude > 0.5f) host.Drag(bearing > 0 ? -360 : 360, 0, Math.Min(Math.Abs(bearing) / 10, 1));
      else if (away > 1.5f) { host.Drag(0, 640, Math.Min((away - 0.7f) / 0.75f, 1)); host.Wait(1); }
      else if (away > 0) host.Drag(0, 42, Math.Clamp(away * 20, 0.1f, 1));
      else host.Wait(0.5f);
    }
  }

  [Theory]
  [InlineData(1)][InlineData(2)][InlineData(3)][InlineData(4)][InlineData(5)][InlineData(6)][InlineData(7)][InlineData(8)][InlineData(9)][InlineData(10)][InlineData(11)][InlineData(12)]
  public void APlayerWhoSteersOntoTheTargetWithTheParachuteOpenMakesAPerfectLanding(int seed) {
    Start(); UnityEngine.Random.InitState(seed);
    Jump();
    host.Wait(2);
    host.Tap("openpara");
    SteerOntoTheTarget(seed);
    Assert.Equal("PERFECT", (Host.Get<RawImage>("landingtxt").texture.name));
  }
}
