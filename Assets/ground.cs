/*
 * Spins each rigidbody that hits this object with a random torque scaled by a shared reference
 * speed, then plays a sound.
 */
using UnityEngine;

[System.Serializable]
public class ground : MonoBehaviour {
	[System.NonSerialized] public static float tempV = 0;
	[System.NonSerialized] public static float showbeit = 0;
	internal int temi = 0;
	internal bool havebei = false;
	internal Texture t00;
	internal Texture t10;
	internal Texture t11;
	internal System.Action<Collision> tempfun;
	public Vector3 s0;

	public void Start () {

	}
	
	public void Update () {
	}
     
	public void OnCollisionEnter(Collision collision) {
		// tempV is static, so the first impact faster than 5 sets it once for all instances.
		if (collision.relativeVelocity.magnitude > 5 && tempV == 0) tempV = collision.relativeVelocity.magnitude;
		collision.gameObject.GetComponent<Rigidbody>().AddTorque(new Vector3((Random.value - .5f) * tempV, (Random.value - .5f) * tempV, (Random.value - .5f) * tempV), ForceMode.VelocityChange);
		// The second argument is the squared speed ratio; an impact of 5 against a tempV of 10
		// passes 0.25.
		if (tempV > 0) main.playaudio(1, 0 + (Mathf.Pow((collision.relativeVelocity.magnitude / tempV), 2f)));
	}
}
