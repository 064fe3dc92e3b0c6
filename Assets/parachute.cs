/*
 * Opens the parachute on click when the shared opened state allows it.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class parachute : MonoBehaviour {
	
	#region mainfunc


	public virtual void  Start (){}

	public virtual void  Update (){}


	public virtual void  OnMouseDown (){
		// Audio plays on every click, even when opening is refused.
		main.playaudio(0, 1f);
		// Opening only happens while opened is 0 or below and an object named "diver" exists.
		if (skydragon_main .opened<=0 && GameObject.Find ("diver")){
			diverani =GameObject.Find ("diver").GetComponent<Animator>();
			diverani.SetTrigger("open");
			// Disables the ball's Animator.
			GameObject.Find("ball").GetComponent<Animator>().enabled=false;
			
			// A state of -1 stays; otherwise 1 marks opening, blocking repeats.
			if (skydragon_main .opened!=-1)
				skydragon_main.opened=1;
			
		}
	}

	public virtual void  OnMouseUp (){
	}
	
	#region privatekit

	
	//==========================
	
	[System.NonSerialized]
	public static float Tdown;
	
	public Animator diverani;
	
	#endregion
	#endregion
}
