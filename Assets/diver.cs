/*
 * Forwards an openstart call to the object named "main" through SendMessage.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class diver : MonoBehaviour {
	
	#region mainfunc


	public virtual void  Start (){}

	public virtual void  Update (){}
		
	public virtual void  openstart (){
		GameObject.Find ("main").SendMessage ("openstart");		
	}

	#endregion
}
