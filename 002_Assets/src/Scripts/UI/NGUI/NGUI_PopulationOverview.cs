using UnityEngine;

// The population overview panel of the interface. The game only holds it as UserInterfaceManager.populationOverview,
// an Inspector reference to the panel; nothing else of it is used.
public class NGUI_PopulationOverview : ObjectBase
{
}
