/*
 * Pooled crafting recipe that holds a read-only name and two ingredient lists: the inputs, and the
 * items they transmute into. Both lists are created on first access, so callers never receive
 * null. Reset empties the lists so the pool can reuse the recipe.
 */
using System.Collections.Generic;

public class CraftingRecipe : ClassPool
{
    //-----------------------------------------------------------------------
    private List<CraftingIngredient> mIngredients;
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    private List<CraftingIngredient> mTransmuteToItems;
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    /// <summary>
    /// The unique name of the recipe.
    /// </summary>
    private string mName;
    //-----------------------------------------------------------------------
    
    //-----------------------------------------------------------------------
    public string name
    {
        get { return mName; }
    }
    //-----------------------------------------------------------------------
    
    //-----------------------------------------------------------------------
    /// <summary>
    /// The ingredients.
    /// </summary>
    public List<CraftingIngredient> ingredients
    {
        // Created on first read. Reset empties the list instead of replacing it, so the same
        // instance is kept across reuse.
        get
        {
            if(mIngredients == null)
            {
                mIngredients = new List<CraftingIngredient>();
            }
        
            return mIngredients;
        }
    }
    //-----------------------------------------------------------------------
    
    //-----------------------------------------------------------------------
    public List<CraftingIngredient> transmuteToItems
    {
        get
        {
            if(mTransmuteToItems == null)
            {
                mTransmuteToItems = new List<CraftingIngredient>();
            }
        
            return mTransmuteToItems;
        }
    }
    //-----------------------------------------------------------------------
    
    //-----------------------------------------------------------------------
    public override void Reset()
    {
        // Removes items from the last index down, so no remaining element shifts during removal.
        // Reading the properties creates either list if it is still null. The name is not cleared
        // here.
        for (int i = ingredients.Count - 1; i > -1; i--)
        {
            ingredients.RemoveAt(i);
        }
        for (int i = transmuteToItems.Count - 1; i > -1; i--)
        {
            transmuteToItems.RemoveAt(i);
        }
    }
    //-----------------------------------------------------------------------
}
