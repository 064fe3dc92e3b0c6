/*
 * Reports when this object collides, through skydragon_main.bgout.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class skydragon_bounder : MonoBehaviour {
	

	#region mainfunc


	public virtual void  Start (){}

	public virtual void  Update (){}
	
	public virtual void OnCollisionEnter( Collision collision  ){
		skydragon_main .bgout=true;
		// Entering a collision also moves the ground back to gndp0tmp.
		GameObject.Find("ground").transform.localPosition =skydragon_main .gndp0tmp;
	}  
	
	public virtual void OnCollisionExit( Collision collision  ){skydragon_main .bgout=false;}

	#endregion
}
