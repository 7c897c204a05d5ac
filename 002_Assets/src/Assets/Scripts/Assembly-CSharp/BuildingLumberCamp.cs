/*
 * Ties a wood resource site to faction ownership. Initialise sets the classification before the
 * base setup runs and moves the Trees model onto its own layer. On a full capture, ChangeFaction
 * moves the work points into or out of the shared "Tree" pool, then lets the base class record the
 * new faction.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingLumberCamp : BuildingExtractableResource
{
	public BuildingLumberCamp()
	{
	}

	public override void Initialise()
	{
		this.isFactionChangeable = true;
		// This is set before base.Initialise, so the wood classification is already in place while
		// the base setup runs.
		this.classification.classificationType = ClassificationManager.ClassificationType.WorldResourceWood;
		base.Initialise();
		this.isOccupancyDisplayed = false;
		this.GUIMiniStatusHeightOffset = 20f;
		Helpers.SetLayerRecursively(this.cachedTransform.FindChild("Trees").gameObject, 20);
		this.cachedTransform.FindChild("Collider").gameObject.layer = 2;
	}

	/// <summary>
	/// When another faction takes the camp, its work points leave the "Tree" pool and are disabled.
	/// Joining the player's faction re-adds, reinitialises and enables them and logs a capture.
	/// Anything but pBias == 1 skips straight to the base call.
	/// </summary>
	public override void ChangeFaction(AIFactionBias.Faction pFaction, float pBias)
	{
		if (pBias == 1f && this.mWorkPoints != null)
		{
			int num = this.mWorkPoints.Length;
			if (pFaction != PlayerManager.faction)
			{
				for (int i = 0; i < num; i++)
				{
					WorkPointManager.instance.Remove("Tree", this.mWorkPoints[i]);
					this.mWorkPoints[i].ChangeState(WorkPoint.State.Disabled, true);
				}
			}
			else
			{
				for (int j = 0; j < num; j++)
				{
					WorkPointManager.instance.Add("Tree", this.mWorkPoints[j]);
					WorkPointManager.instance.WorkPointInitialize(this.mWorkPoints[j]);
					this.mWorkPoints[j].ChangeState(WorkPoint.State.Enabled, true);
				}
				StatisticsManager.instance.ModifyStatistic(this.classification.classificationType, StatisticsManager.GameEvent.ResourceCaptured, string.Empty, 1, true);
			}
		}
		base.ChangeFaction(pFaction, pBias);
	}
}
