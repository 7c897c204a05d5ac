/*
 * Cut-scene event that shows or hides the cut-scene UI overlay using the flag stored at
 * construction.
 */
using UnityEngine;

public class CSEventUIShutters : CSEvent
{
	public bool visible;
	
	public CSEventUIShutters(float timestamp, bool pVisible)
	{
		TimeStamp = timestamp;
		EventType = Type.SHUTTERS;
		visible = pVisible;
	}
	
	public override void Process()
	{
		UserInterfaceManager.instance.cutscene.SetVisibility(visible);
	}
}
