/*
 * Relays gate events to "main" through SendMessage: hide deactivates this object first, then sends
 * diverin.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class gatescri : MonoBehaviour {
	
	#region mainfunc


	public virtual void  Start (){}

	public virtual void  Update (){}

	public virtual void  hide (){
		gameObject.SetActive (false);
		GameObject.Find ("main").SendMessage ("diverin");
	}


	public virtual void  mgstart (){
		// Passes true as the gstart argument.
		GameObject.Find ("main").SendMessage ("gstart",true);
		
	}




	#endregion
}
