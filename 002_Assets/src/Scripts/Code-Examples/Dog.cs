/*
 * Raises the shared static Bark event; DoBarkOverride is an empty overridable hook.
 */
using System;
using UnityEngine;

public class Dog : MonoBehaviour
{    
	public static event Action Bark;
	public static int counter;

	public virtual void DoBarkOverride()
	{
	}

	public void DoBarkEvent()
	{
		if (Bark != null) Bark();
	}
}
