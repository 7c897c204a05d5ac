// Stand-in for Mega-Fiers (Chris West) MegaMorph: holds each morph channel's percent (and the speed it was asked to get there at); nothing is deformed.
using System.Collections.Generic;
using UnityEngine;

public class MegaMorph : MonoBehaviour
{
	private readonly Dictionary<int, float> percents = new Dictionary<int, float>();
	private readonly Dictionary<int, float> speeds = new Dictionary<int, float>();

	public void SetPercent(int channel, float percent, float speed)
	{
		percents[channel] = percent;
		speeds[channel] = speed;
	}
}
