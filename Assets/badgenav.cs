/*
 * Steps a badge carousel one badge at a time by scrubbing the "badge" animation and sets the
 * caption when a step ends. nav derives the current index from the badge's anchor, starts the
 * animation toward the neighbour and raises the static aniing flag. anistop then freezes the
 * animation, fills the "badget" caption and clears the flag. aniing blocks new steps until anistop
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class badgenav : MonoBehaviour {
	[System.NonSerialized]
	public static int id;

	#region mainfunc

	public GameObject badge;


	public virtual void  Start (){}

	public virtual void  Update (){}

	public virtual void  nav ( bool next  ){
		// Index comes from anchorMin.x divided by -0.5, so an anchor x of -1.5 gives id 3; valid
		// indices run 0 to 7.
		id = UnityScript.Lang.UnityBuiltins.parseInt(badge .GetComponent<RectTransform>().anchorMin.x/-0.5f);
		if (next && id==7 || !next && id==0 || aniing) return;
		// Starts one 60 fps frame past or before this index's keyframe, e.g. id 2 forward gives
		// 121/60 seconds.
		badge .GetComponent<Animation>()["badge"].time=(60f*id+(next? 1 : -1))/60;
		// Keeps the time off exactly zero by moving it to one frame.
		if (badge .GetComponent<Animation>()["badge"].time==0) badge .GetComponent<Animation>()["badge"].time=0.01666667f;
		aniing=true;
		GameObject.Find("badget").GetComponent<Text>().text=string.Empty;
		badge .GetComponent<Animation>()["badge"].speed = (next? 1 : -1);
		id+=(next? 1 : -1);
		aniplay ();
	}

	public virtual void  aniplay (){
		badge .GetComponent<Animation>().Play();		
	}

	public virtual void  anistop (){
		if (aniing){
			badge .GetComponent<Animation>()["badge"].speed = 0f;
			// Badges 6 and 7 show question marks unless main.data["badge"] contains their digit;
			// every other index reads mlanrt at id+8.
			GameObject.Find("badget").GetComponent<Text>().text= (id==7&&(main.data["badge"] as string).IndexOf('7')==-1 || id==6&&(main.data["badge"] as string).IndexOf('6')==-1) ? "？？？？？" : skydragon_main.mlanrt[id+8] as string;
			aniing=false;	
		}
	}

	//============================

	[System.NonSerialized]
	public static bool aniing;

	#endregion



}
