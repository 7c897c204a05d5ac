using System.Collections.Generic;

/// <summary>
/// ingredients has no initialiser and stays null until a list is assigned.
/// </summary>
public class CraftingTransmute
{
    /// <summary>
    /// The ingredients being transmuted to produce an output.
    /// </summary>
    public List<CraftingIngredient> ingredients;
}
