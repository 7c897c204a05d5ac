// Stand-in for A* Pathfinding Project 3.1 AstarPath: active once awake; answers the paths handed to it in its Update of a later frame (computing them in the stand-in's open world) and calls their callbacks.
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	private readonly List<Path> pending = new List<Path>();

	private void Awake()
	{
		active = this;
	}

	private void OnDestroy()
	{
		if (ReferenceEquals(active, this))
		{
			active = null;
		}
	}

	public static void StartPath(Path p)
	{
		if (active == null)
		{
			Debug.LogError("There is no AstarPath object in the scene");
			p.Fail("There is no AstarPath object in the scene");
			if (p.callback != null)
			{
				p.callback(p);
			}
			return;
		}
		p.queuedFrame = Time.frameCount;
		active.pending.Add(p);
	}

	// The stand-in world has no obstacles: nothing in the graph changes.
	public void UpdateGraphs(GraphUpdateObject ob)
	{
	}

	private void Update()
	{
		if (pending.Count == 0)
		{
			return;
		}
		List<Path> due = new List<Path>();
		for (int i = 0; i < pending.Count; i++)
		{
			if (pending[i].queuedFrame < Time.frameCount)
			{
				due.Add(pending[i]);
				pending.RemoveAt(i);
				i--;
			}
		}
		for (int i = 0; i < due.Count; i++)
		{
			Path p = due[i];
			if (!p.error)
			{
				p.Calculate();
			}
			if (p.callback != null)
			{
				try
				{
					p.callback(p);
				}
				catch (Exception e)
				{
					Debug.LogError(e);
				}
			}
		}
	}
}
