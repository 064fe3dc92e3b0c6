/*
 * Marks the shared opened state as 2 when paraopened runs.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class openpara : MonoBehaviour {
	
	#region mainfunc


	public virtual void  Start (){}

	public virtual void  Update (){}


	public virtual void  paraopened (){
		// An opened value of -1 is left unchanged.
		if (skydragon_main .opened!=-1)
			skydragon_main .opened=2;
		if (GameObject.Find ("diver").activeSelf)
		{}
		
	}

	#endregion
}
