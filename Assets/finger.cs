/*
 * Syncs a finger animation with five "p2btn" buttons. toframe jumps the animation to a frame and
 * highlights one button; OnEnable dims all five and hides the RawImage on "finger".
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class finger : MonoBehaviour {
	
	#region mainfunc


	public virtual void  Start (){}

	public virtual void  Update (){}
		
	public virtual void  toframe ( int t  ){
		// Integer division picks the button, so t 150 highlights p2btn2.
		for (var i=0;i<=4;i++) GameObject.Find ("p2btn"+i).GetComponent<Image>().color= i==t/70 ? new Color32(160, 200, 240, 255) : new Color32(95, 118, 141, 255);
		// Frames count at 60 per second, so t 150 gives 2.5 seconds.
		GetComponent<Animation>()["finger"].time = 1f*t / 60;
		GetComponent<Animation>().Play();
	}

	//============================

	public virtual void  OnEnable (){
		for (var i=0;i<=4;i++) GameObject.Find ("p2btn"+i).GetComponent<Image>().color = new Color32(95, 118, 141, 255);
		(GameObject.Find("finger").GetComponent( typeof(RawImage) ) as RawImage).enabled=false;
	}


	#endregion
}
