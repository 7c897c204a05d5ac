// Stand-in for Tasharen Fog of War FOWRevealer: while enabled (and isActive) it reveals the fog within its radius of its position.
using System.Collections.Generic;
using UnityEngine;

public class FOWRevealer : MonoBehaviour
{
	// World units around the revealer's position (on the ground plane) that it reveals.
	public float radius = 30f;
	public bool isActive = true;

	internal static readonly List<FOWRevealer> revealers = new List<FOWRevealer>();

	static FOWRevealer()
	{
		Engine.ResetHooks += delegate { revealers.Clear(); };
	}

	private void OnEnable()
	{
		if (!revealers.Contains(this))
		{
			revealers.Add(this);
		}
	}

	private void OnDisable()
	{
		revealers.Remove(this);
	}
}
