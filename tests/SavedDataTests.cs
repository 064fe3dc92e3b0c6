// The saved-data rules that the menu and the jumps rest on.
using System.Collections;
using UnityEngine;
using Xunit;

public class SavedDataTests : Game {
  [Fact]
  public void SaveThenLoadKeepsNumbersAndStrings() {
    Start();
    main.data["l1"] = 12;
    main.data["lastjumpT"] = "12/11/2026 03:10:00";
    main.savedata();
    main.data.Clear();
    main.getdata();
    Assert.Equal(12, main.data["l1"]);
    Assert.Equal("12/11/2026 03:10:00", main.data["lastjumpT"]);
    Assert.Equal(skydragon_main.dataver, main.data["ver"]);
  }

  [Fact]
  public void AStoreOfAnotherVersionIsResetToAFreshOne() {
    // A ver other than dataver discards the saved counts and badge and rewrites the store with the
    // current ver.
    Start(Saved(ver: 20170101, l1: 7, badge: "1"));
    Assert.Equal(0, main.data["l1"]);
    Assert.Equal("", main.data["badge"]);
    Assert.Contains($"data[\"ver\"]={skydragon_main.dataver};", PlayerPrefs.GetString("data"));
    Assert.Equal("0", Text("p1btnt"));
  }
}
