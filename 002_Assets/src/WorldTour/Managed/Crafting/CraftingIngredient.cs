using UnityEngine;

/// <summary>
/// A type and quantity pair. The parameterless constructor gives Unassigned with quantity 0.
/// </summary>
public class CraftingIngredient
{
    //-----------------------------------------------------------------------
    /// <summary>
    /// The classification type of this ingredient we require.
    /// </summary>
    public ClassificationManager.ClassificationType type;
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    /// <summary>
    /// The quantity we require.
    /// </summary>
    public int quantity;
    //-----------------------------------------------------------------------
    
    //-----------------------------------------------------------------------
    /// <summary>
    /// Constructor.
    /// </summary>
    public CraftingIngredient()
        :this(ClassificationManager.ClassificationType.Unassigned, 0)
    {
    }
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="pType">The classification type.</param>
    /// <param name="pQuantity">The quantity.</param>
    public CraftingIngredient(ClassificationManager.ClassificationType pType, int pQuantity)
    {
        // Both constructors go through Initialize, so a reused instance is set up the same way as
        // a new one.
        Initialize(pType, pQuantity);
    }
    //-----------------------------------------------------------------------
    
    //-----------------------------------------------------------------------
    /// <summary>
    /// Initialise.
    /// </summary>
    /// <param name="pType">The classification type.</param>
    /// <param name="pQuantity">The quantity.</param>
    public CraftingIngredient Initialize(ClassificationManager.ClassificationType pType, int pQuantity)
    {
        type = pType;
        quantity = pQuantity;
        
        // Returns this so creation and re-initialisation can be used inline.
        return this;
    }
    //-----------------------------------------------------------------------
}
