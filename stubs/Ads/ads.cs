// Stand-in for the mobile ad service (interstitial and rewarded ads), on the object `main` as in the scene:
// no ad network, it prints the ad it would show. It reports a rewarded ad ready through main.setradok,
// and a rewarded ad, once shown, pays through main.getreward.
using UnityEngine;

public class ads : MonoBehaviour {
  public virtual void Start() {
    GetComponent<main>().setradok(true);
  }

  // sent by the landing panel's clip
  public virtual void showiad() {
    System.Console.WriteLine("ad: interstitial shown");
  }

  // the Begin Now buttons
  public virtual void showrad() {
    if (!main.radok) return;
    System.Console.WriteLine("ad: rewarded ad shown");
    GetComponent<main>().getreward("reward", 1);
  }
}
