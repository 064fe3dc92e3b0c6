/*
 * Turns a press-and-drag on this object into animation states for the "diver" object and motion of
 * the "bg" object. A press records a start point, but only while main.gamestart is set. Each drag
 * frame compares the pointer with that point. Release resets the animator parameter "s" to 0. The
 * drag state lives in static fields, so every instance shares it.
 */
using System;
using UnityEngine;

public  class skydragon_touch : MonoBehaviour
{
	[NonSerialized]
	public static  Vector2 tp0 = default(Vector2);

	[NonSerialized]
	public static  Vector2 tp = default(Vector2);

	[NonSerialized]
	public static  bool mdown;

	[NonSerialized]
	public static  Animator diverani;

	public virtual void Start()
	{
		mdown = false;
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseDown()
	{
		if (main.gamestart)
		{
			mdown = true;
			tp0[0] = Input.mousePosition[0];
			tp0[1] = Input.mousePosition[1];
		}
	}

	public virtual void OnMouseDrag()
	{
		// Drags are ignored unless the press was accepted, so starting a drag before the game
		// begins does nothing.
		if (!mdown)
			return;
		tp[0] = Input.mousePosition[0];
		tp[1] = Input.mousePosition[1];
		float offx;
		float offy;
		offx = tp[0] - tp0[0];
		offy = tp[1] - tp0[1];
		if (null != GameObject.Find("diver"))
		{
			diverani = GameObject.Find("diver").GetComponent<Animator>();
			// The larger offset picks the branch, and a tie goes to the vertical branch.
			if (Mathf.Abs(offx) > Mathf.Abs(offy))
			{
				if (skydragon_main.opened == 2)
				{
					if (offx < 0)
						diverani.SetInteger("s", 6);
					else
						diverani.SetInteger("s", 5);
				}
				else
				{
					if (offx < 0)
						diverani.SetInteger("s", 2);
					else
						diverani.SetInteger("s", 1);
				}
				// Rotation speed scales with the drag as a fraction of screen width: offx 100 with
				// screenw 1000 gives 2 degrees per second.
				GameObject.Find("bg").transform.RotateAround(Vector3.zero, Vector3.up, 20 * (offx / main.screenw) * Time.deltaTime);
			}
			else
			{
				if (offy < 0)
				{
					diverani.SetInteger("s", 4);
				}
				else
				{
					diverani.SetInteger("s", 3);
					// With offy 100 and screenh 1000, z is -0.003; it is then turned by bg's yaw.
					skydragon_main.fmov = Quaternion.AngleAxis(GameObject.Find("bg").transform.localEulerAngles.y, Vector3.down) * new Vector3(0, 0, offy / main.screenh * -0.03f);
				}
			}
		}
	}

	public virtual void OnMouseUp()
	{
		if (null != GameObject.Find("diver"))
		{
			diverani = GameObject.Find("diver").GetComponent<Animator>();
			diverani.SetInteger("s", 0);
		}
		mdown = false;
	}

	public virtual void Main()
	{
	}
}
