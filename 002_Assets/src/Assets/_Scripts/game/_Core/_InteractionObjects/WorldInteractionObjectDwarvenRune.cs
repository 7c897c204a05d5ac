/*
 * Blocks the walk-to click and shows a red world announcement while the golem-guardian
 * deactivation statistic counter is zero. Once that counter is nonzero, the base click behaviour
 * runs.
 */
using UnityEngine;

public class WorldInteractionObjectDwarvenRune : WorldInteractionObject {
	public string worldAnnouncementText;
	
	public override void OnClick ()
	{
		if(StatisticsManager.instance.FindStatistic(ClassificationManager.ClassificationType.CharacterGolemGuardian,
			StatisticsManager.GameEvent.ObjectDeactivated, string.Empty).counter == 0)
		{
            UserInterfaceManager.instance.CreateWorldAnnouncement(cachedTransform.position, worldAnnouncementText, 
				UserInterfaceManager.COLOR_RED, 1.0f, 0.0f, true, false, string.Empty);
		}
		else
		{
			base.OnClick ();	
		}
	}
}
