/// <summary>
/// Something that can change hands between factions, e.g. when an AIFactionBiasFlag is captured.
/// </summary>
public interface IFactionable
{
	void ChangeFaction(AIFactionBias.Faction faction, float factionBias);
}
