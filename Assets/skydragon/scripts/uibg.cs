/*
 * Relays two calls to the GameObject named "main" through SendMessage: "showcounter" and
 * "showiad".
 */
using UnityEngine;

public  class uibg : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void disani()
	{
		GameObject.Find("main").SendMessage("showcounter");
	}

	public virtual void showiad()
	{
		GameObject.Find("main").SendMessage("showiad");
	}

	public virtual void Main()
	{
	}
}
