/*
 * Animates a cloud layer that rushes toward the camera while main.gamestart is set, then recycles
 * it. Start scatters the cloud's starting depth and places its child. Each frame, Update scales
 * the cloud up and moves it nearer, fading the child in or out, and resets the cloud past a depth
 * limit.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class cloud : MonoBehaviour {
	
	#region mainfunc


	public virtual void  Start (){
		var startPos=transform.localPosition;
		// Starting z lies between -14 and 0.
		startPos.z=Random.value*-14;
		transform.localPosition=startPos;
		setpos ();
	}

	public virtual void  Update (){
		if (main.gamestart){
			// A larger skydragon_main.fmov magnitude speeds both growth and approach; fmov zero
			// gives tScale 1, so scale grows 2% and z drops 0.1 per frame.
			var tScale=1+skydragon_main.fmov .magnitude*5;
			var xy=transform.localScale.x*1.02f*tScale;
			var scale=transform.localScale;
			scale.y=scale.x=xy;
			transform.localScale=scale;
			var pos=transform.localPosition;
			pos.z-=0.1f*tScale;
			transform.localPosition=pos;
			// Alpha rises 0.02 per frame up to 0.9 while z is at least -8 and falls to 0 nearer
			// than that.
			if (transform.localPosition .z>=-8){
			var col=transform.GetChild (0).GetComponent<Renderer>().material.color;
			if (col.a<0.9f) col.a+=0.02f;	
			else col.a=0.9f;		
			transform.GetChild (0).GetComponent<Renderer>().material.color=col;
			}
			else if (transform.localPosition .z<-8){
			var col=transform.GetChild (0).GetComponent<Renderer>().material.color;
			if (col.a>0) col.a-=0.02f;	
			else col.a=0;
			transform.GetChild (0).GetComponent<Renderer>().material.color=col;
			}
			// Past -15 the cloud returns to scale 1, z 0 and alpha 0, then is destroyed once fallH
			// exceeds 3500.
			if (transform.localPosition .z<-15){
				var resetScale=transform.localScale;
				resetScale.y=resetScale.x=1;
				transform.localScale=resetScale;
				var resetPos=transform.localPosition;
				resetPos.z=0;
				transform.localPosition=resetPos;
				var resetCol=transform.GetChild (0).GetComponent<Renderer>().material.color;
				resetCol.a=0;
				transform.GetChild (0).GetComponent<Renderer>().material.color=resetCol;
				if (skydragon_main.fallH>3500) Destroy (gameObject);
				else setpos ();
			}		
		}		
	}

	//============================

	public virtual void  setpos (){
		// Each axis offset has magnitude from 1.5 to 5.0 with a random sign, so Random.value 0.4
		// gives 2.9.
		var tx=(Random.value*3.5f+1.5f)*Mathf.Sign(Random.value-0.5f);
		var ty=(Random.value*3.5f+1.5f)*Mathf.Sign(Random.value-0.5f);
		var childPos=transform.GetChild (0).transform.localPosition;
		childPos.x=tx;
		transform.GetChild (0).transform.localPosition=childPos;
		childPos=transform.GetChild (0).transform.localPosition;
		childPos.y=ty;
		transform.GetChild (0).transform.localPosition=childPos;
	}



	#endregion
}
