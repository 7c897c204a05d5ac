// Stand-in for A* Pathfinding Project 3.1 Pathfinding.Path: a path request; AstarPath computes it and calls its callback; Claim/Release track who holds it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public abstract class Path
	{
		public List<Vector3> vectorPath = new List<Vector3>();
		public bool error;
		public string errorLog = "";
		public OnPathDelegate callback;

		// Frame in which the path was handed to AstarPath; it is answered in a later frame, as A* does.
		internal int queuedFrame;

		private readonly List<object> claimers = new List<object>();

		// Fills vectorPath (or the subclass's own result) for the stand-in's open world.
		internal abstract void Calculate();

		public void Claim(object o)
		{
			if (o == null)
			{
				throw new ArgumentNullException("o");
			}
			if (IndexOfClaimer(o) >= 0)
			{
				throw new InvalidOperationException("The object (" + o + ") has already claimed this path");
			}
			claimers.Add(o);
		}

		public void Release(object o)
		{
			int i = IndexOfClaimer(o);
			if (i < 0)
			{
				throw new InvalidOperationException("The Object you want to release (" + o + ") is not claiming the path");
			}
			claimers.RemoveAt(i);
		}

		// Marks the path as failed; a path not yet answered is then handed back with error set instead of being computed.
		public void Error()
		{
			error = true;
			if (string.IsNullOrEmpty(errorLog))
			{
				errorLog = "The path was canceled with Error()";
			}
		}

		internal void Fail(string message)
		{
			error = true;
			errorLog = string.IsNullOrEmpty(errorLog) ? message : errorLog + "\n" + message;
		}

		private int IndexOfClaimer(object o)
		{
			for (int i = 0; i < claimers.Count; i++)
			{
				if (ReferenceEquals(claimers[i], o))
				{
					return i;
				}
			}
			return -1;
		}
	}
}
