/*
 * Tracks which targets the foot's trigger touches in the shared string skydragon_main.tarhits.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class foot : MonoBehaviour {
	

	#region mainfunc


	public virtual void  Start (){}

	public virtual void  Update (){}

	public virtual void OnTriggerEnter( Collider other  ){
		// Only "target0" and "targetout" are recorded, and Contains keeps a name from repeating.
		if (other .gameObject.name== "target0" || other .gameObject.name== "targetout")
		if (!skydragon_main .tarhits.Contains (other .gameObject.name)) skydragon_main .tarhits+=other .gameObject.name;
	}

	/// <summary>
	/// Exiting any collider removes its name from the string.
	/// </summary>
	public virtual void OnTriggerExit( Collider other  ){skydragon_main .tarhits=skydragon_main .tarhits.Replace (other .gameObject.name,string.Empty);}


	#endregion
}
