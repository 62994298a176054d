/*
 * Holds a swipe threshold plus jump and slide callbacks; SetThreshold is empty here.
 */
using UnityEngine;
using System;

public class InputController : MonoBehaviour
{
	public float threshold;
	public Action jumpEvent;
	public Action slideEvent;


	public virtual void SetThreshold (float value)
	{
	}

}
