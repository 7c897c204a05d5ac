///<summary>
///
/// ClassificationManager.cs
///
/// Description: Singleton-static instance that handles classification enums
/// for developer-repeated lookup values, and where extra game data connections
/// are appropriate.
/// 
/// For example, looking up the sprite name attached to the enum value
/// ItemGold returns "resources-icon-gold-resourceonly".
///
/// </summary>
///

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity component that holds the game's shared classification enums and a set of static lookups.
/// Each lookup turns an enum value into one of these: a localized display string, a prefab name, a
/// sprite name, a crafting recipe, a loot profile, or pooled modifier effects. The lookups are
/// static and read no instance state, so callers reach them through the class name. Only the
/// instance property and Initialize touch the two static singleton fields. Unmatched inputs fall to
/// a per-method default: "Unknown", "Unassigned", string.Empty, null, or a gold-only loot table.
/// </summary>
public class ClassificationManager : MonoBehaviour
{
    #region ClassificationType
    /// <summary>
    /// Members take implicit values counting up from Unassigned = 0, so a field that was never set
    /// reads as Unassigned. Lookup(Attribute) turns each member into a character-sheet label.
    /// </summary>
    public enum Attribute
    {
        Unassigned,
        Level,
        XP,
        Health,
        Power,
        Strength,
        Agility,
        Mind,
        Vitality
    }


    /// <summary>
    /// Unassigned (0) is the zero default and is a separate value from None (1). A test for one
    /// does not catch the other.
    /// </summary>
    public enum ArmorType
    {
        Unassigned,
        None,
        Clothing,
        Leather,
        Chainmail,
        Plate
    }

    /// <summary>
    /// There is no sentinel member, so the zero value is AnimationClip. A default-initialized field
    /// of this type therefore reads as AnimationClip, not as "not set".
    /// </summary>
    public enum AssetType
    {
        AnimationClip,
        AudioClip
    }

    /// <summary>
    /// Backed by a byte, with values 0 through 5. Lookup(Rarity) returns string.Empty for
    /// Unassigned rather than a placeholder word.
    /// </summary>
    public enum Rarity : byte
    {
        Unassigned,
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary,
    }

    /// <summary>
    /// Values are implicit and count from Unassigned = 0. Add new members at the end so the stored
    /// numbers of existing members do not shift.
    /// </summary>
    public enum WeaponImpactType
    {
        Unassigned,
        Fists,
        MetalLight,
        MetalHeavy,
        WoodLight,
        WoodHeavy,
        Arrow
    }


    /// <summary>
    /// Members are alphabetical with implicit values. Inserting a new category in alphabetical
    /// order renumbers every member after it, which changes the integer Unity stores for serialized
    /// enum fields. Lookup(ItemCategoryType) has no case for Belt or Key, so both come back as
    /// "Unassigned".
    /// </summary>
    public enum ItemCategoryType
    {
        Unassigned,
        Axe,
        Belt,
        Boots,
        Bow,
        Bracer,
        Cloak,
        Crossbow,
        Dagger,
        Fist,
        Gem,
        Gloves,
        Hat,
        Helmet,
        Key,
        Mace,
        Misc,
        Pants,
        Pauldrons,
        Polearm,
        Potion,
        Resource,
        Ring,
        Shield,
        Spear,
        Staff,
        Sword,
        Trinket,
        Wand,
    }


    /// <summary>
    /// Values run from None = 0 to Inventory = 14. Lookup(WornType) maps Inventory to the backpack
    /// label and returns string.Empty for None.
    /// </summary>
    public enum WornType
    {
        None,
        Shoulders,
        Head,
        Back,
        Chest,
        Hands,
        Belt,
        Forearms,
        Finger,
        Legs,
        MainHand,
        Feet,
        OffHand,
        TwoHanded,
        Inventory,
    }


    /// <summary>
    /// Backed by a byte. Its 41 members take implicit values 0 through 40, well inside the byte
    /// range. The blank-line groups are only visual; numbering runs straight through them.
    /// Inserting a member mid-list shifts every later value by one.
    /// </summary>
    public enum ModifierType : byte
    {
        None,
        Armour,
        LifeSteal,
        ReflectDamage,

        Agility,
        Mind,
        Strength,
        Vitality,
        Health,
        Power,
        Evade,
        MovementSpeed,

        ResistenceFire,
        ResistenceFrost,
        ResistencePoison,
        ResistenceNature,
        ResistenceHoly,
        ResistenceShadow,
        ResistenceElectrical,

        RegenHealth,
        RegenPower,
        CriticalHit,

        Damage,
        DamageMelee,
        DamageRanged,
        DamageMagical,
        DamageFire,
        DamageFrost,
        DamagePhysical,
        DamagePoison,
        DamageNature,
        DamageHoly,
        DamageShadow,
        DamageElectrical,

        Stun,
        Eviscerate,
        Ignite,
        Curse,
        Fear,
        Accuracy,
        Charisma,
    }


    /// <summary>
    /// GetModifier takes this as the area for each ModifierEffect it fills. For example, SpellBless
    /// uses AreaOfEffect (4) and the other two modifier cases use Enemy (2).
    /// </summary>
    public enum ModifierAreaOfEffect : byte
    {
        None,
        Self,
        Enemy,
        Ally,
        AreaOfEffect,
    }


    /// <summary>
    /// Passed unchanged into ModifierEffect.modifierDurationType by GetModifier. LookupModifiers
    /// uses Oneshot for SpellBless and OverTime for the axe and SpellFireball.
    /// </summary>
    public enum ModifierDurationType : byte
    {
        None,
        Oneshot,
        OverTime,
        Passive,
    }


    /// <summary>
    /// None (0) is also the default damageType argument of GetModifier. A modifier built without a
    /// damage type therefore carries None.
    /// </summary>
    public enum DamageType : byte
    {
        None,
        Physical,
        Fire,
        Frost,
        Poison,
        Nature,
        Holy,
        Shadow,
        Electrical,
    }

    
    /// <summary>
    /// Each member is one distinct bit, from bit 0 (DamageReduction) up to bit 17 (HealOverTime),
    /// so they combine with bitwise OR inside the uint. For example, DamageDealing | ApplyEnemy |
    /// Fire is 2 + 8 + 64 = 74. Test a bit with (value &amp; flag) != 0. Enum.HasFlag(None) is true
    /// for every value because None is zero.
    /// </summary>
    [System.Flags]
    public enum ModifierEffectFlags : uint
    {
        None               = 0,
        DamageReduction    = 1 << 0,
        DamageDealing      = 1 << 1,

        ApplySelf          = 1 << 2,
        ApplyEnemy         = 1 << 3,
        ApplyAlly          = 1 << 4,
        ApplyAreaOfEffect  = 1 << 5,

        Fire               = 1 << 6,
        Frost              = 1 << 7,
        Poison             = 1 << 8,
        Nature             = 1 << 9,
        Holy               = 1 << 10,
        Shadow             = 1 << 11,
        Electrical         = 1 << 12,
        Movement           = 1 << 13,

        DamageOnce         = 1 << 14,
        DamageOverTime     = 1 << 15,

        HealOnce           = 1 << 16,
        HealOverTime       = 1 << 17,
    }


    /// <summary>
    /// Every member has an explicit number, so declaration order does not matter and members can be
    /// moved without changing their stored values. Members are grouped into numeric bands, one band
    /// per kind of thing. A new member should take an unused number inside its own band, so the
    /// grouping the band comments describe still holds.
    /// </summary>
    public enum ClassificationType
    {
        Unassigned = 0,

        /// <summary>
        /// Human Buildings in the range [1-99].
        /// </summary>
        BuildingHumanBarracks                                     = 1,
        BuildingHumanBeeYard                                      = 2,
        BuildingHumanChickenCoup                                  = 3,
        BuildingHumanCottage                                      = 4,
        BuildingHumanCowPasture                                   = 5,
        BuildingHumanFarmersField                                 = 6,
        BuildingHumanIronOreMine                                  = 7,
        BuildingHumanLumberCamp                                   = 8,
        BuildingHumanMonastery                                    = 9,
        BuildingHumanQuarry                                       = 10,
        BuildingHumanSmelt                                        = 11,
        BuildingHumanStonecutterLodge                             = 12,
        BuildingHumanStorehouse                                   = 13,
        BuildingHumanTavern                                       = 14,
        BuildingHumanWell                                         = 15,
        BuildingHumanWindmill                                     = 16,
        BuildingHumanWoodcutterLodge                              = 17,

        /// <summary>
        /// Placed at 18, inside the 1-99 building band, even though it is not a human building. The
        /// next free building number is 19.
        /// </summary>
        BuildingGoblinStorehouse                                  = 18,
            
        /// <summary>
        /// Characters in the range [100-199].
        /// </summary>
        CharacterHumanAdvisor                                     = 100,
        CharacterHumanPeasantMale                                 = 101,
        CharacterHumanPeasantFemale                               = 102,
        CharacterHumanFarmer                                      = 103,
        CharacterHumanInnkeeper                                   = 104,
        /// <summary>
        /// Its value is 108 although it is declared before Militia (105). The character band uses
        /// each number from 100 through 138 exactly once, so the next new character takes 139.
        /// </summary>
        CharacterHumanKnight                                    = 108,
        CharacterHumanMilitia                                     = 105,
        CharacterHumanMiner                                       = 106,
        CharacterHumanMonk                                        = 107,
        CharacterHumanStonecutter                                 = 109,
        CharacterHumanWizard                                      = 110,
        CharacterHumanWoodcutter                                  = 111,

        CharacterDwarvenBlacksmithGhost                           = 112,
        CharacterDwarvenGuardianGhost                             = 113,
        CharacterGoblinWarrior                                    = 114,
        CharacterGoblinSapper                                     = 115,
        CharacterGoblinScout                                      = 116,
        CharacterGoblinArcher                                     = 117,
        CharacterGoblinMiner                                      = 118,
        CharacterGoblinWitchdoctor                                = 119,
        CharacterGolemGuardian                                    = 120,

        CharacterHeroSirBallstrop                                 = 121,
        CharacterHeroCamphryMageflower                            = 122,

        CharacterOgreWarrior                                      = 123,
        CharacterWerewolfSnow                                     = 124,
        CharacterWerewolfFeral                                    = 125,
        CharacterWerewolfMonk                                     = 126,

        CharacterAnimalGiantRat                                   = 127,
        CharacterAnimalChicken                                    = 128,

        CharacterSpellFrost                                       = 129,
        CharacterSpellWickedVine                                  = 130,
        CharacterTargetDummy                                      = 131,

        CharacterWerefuDisciple                                   = 132,

        CharacterKoboldWarrior                                    = 133,

        CharacterGoblinStonecutter                                = 134,
        CharacterGoblinWoodcutter                                 = 135,

        CharacterHobbles                                          = 136,

        CharacterOgreBodyguard                                    = 137,

        CharacterGoblinFarmer                                     = 138,


        /// <summary>
        /// These two sit at the top of the character band (198 and 199), leaving 139 through 197
        /// free for new characters below them.
        /// </summary>
        CharacterNone                                             = 198,
        CharacterEveryone                                         = 199,


        // Cutscenes
        Cutscene                                                  = 200,


        // Items in the range [300-399].
        ItemQuest                                                 = 300, // Generic Quest Item.
        /// <summary>
        /// Items use every number from 300 through 343 with no gaps, so the next new item is 344.
        /// Lookup, LookupPrefab, GetResourceSpriteName, LookupRecipe and LookupLootProfile each
        /// cover a different subset of these item values.
        /// </summary>
        ItemGold                                                  = 301,
        ItemIronOre                                               = 302,
        ItemIronIngot                                             = 303,
        ItemIronIngotHammered                                     = 304,
        ItemIronIngotSmelted                                      = 305,
        ItemLog                                                   = 306,
        ItemPlank                                                 = 307,
        ItemWheat                                                 = 308,
        ItemEgg                                                   = 309,
        ItemMilk                                                  = 310,
        ItemGemOfRebooting                                        = 311,
        ItemDrinkingWater                                         = 312,
        ItemStone                                                 = 313,
        ItemTankardEmpty                                          = 314,
        ItemHoneycomb                                             = 315,
        ItemFlour                                                 = 316,
        ItemPotionPower                                           = 317,
        ItemPotionHealth                                          = 318,
        ItemKeyBronze                                             = 319,
        ItemKeySilver                                             = 320,
        ItemKeyGold                                               = 321,
        ItemKeySlaver                                             = 322,
        ItemMead                                                  = 323,
        ItemMagicEssence                                          = 324,
        ItemAxeOfEvisceration                                     = 325,
        ItemStoneBlock                                            = 326,
        ItemBread                                                 = 327,
        ItemSeedWheat                                             = 328,
        ItemScroll                                                = 329,
        ItemTankardFull                                           = 330,
        ItemPauldronsOfInappropriateness                          = 331,
        ItemJugOfMead                                             = 332,
        ItemSwordRapier                                           = 333,
        ItemSwordSteel                                            = 334,
        ItemSwordVenomFang                                        = 335,
        ItemDaggerShortBlade                                      = 336,
        ItemHelmetDire                                            = 337,
        ItemHelmetGladiator                                       = 338,
        ItemRingOfSight                                           = 339,
        ItemKeyDwarven                                            = 340,
        ItemOgreWisdomTooth                                       = 341,
        ItemSpectralGoo                                           = 342,
        ItemHelmetElkHorn                                         = 343,

        // Quests
        Quest                                                     = 400,


        // World Resources in the range [500-599].
        WorldResourceIronOre                                      = 500,
        WorldResourceStone                                        = 501,
        WorldResourceWood                                         = 502,


        // Moods in the range [600-699]
        MoodGuard                                                 = 600,
        MoodHappy                                                 = 601,
        MoodUnhappy                                               = 602,
        MoodThirsty                                               = 603,
        MoodRandy                                                 = 604,
        MoodMischievous                                           = 605,


        // Crafting Recpies in the range [10000-19999].
        CraftingRecipeAxeOfEvisceration                           = 10000,

        // Spells or Magical Effects in the range [20000-29999].
        Spell                                                     = 20000,
        /// <summary>
        /// The generic Spell entry holds 20000, and named spells count up from 20001. SpellOverload
        /// is 20026, so the next spell takes 20027.
        /// </summary>
        SpellBless                                                = 20001,
        SpellDetectTraps                                          = 20002,
        SpellEnsnare                                              = 20003,
        SpellFireball                                             = 20004,
        SpellFreeze                                               = 20005,
        SpellMageShield                                           = 20006,
        SpellPrimevalGoo                                          = 20007,
        SpellSearingLight                                         = 20008,
        SpellShock                                                = 20009,
        SpellShieldBash                                           = 20010,
        SpellHeal                                                 = 20011,
        SpellResurrect                                            = 20012,
        SpellPurify                                               = 20013,
        SpellSoothingHymn                                         = 20014,
        SpellShackle                                              = 20015,
        SpellRally                                                = 20016,
        SpellHoldTheLine                                          = 20017,
        SpellHeroism                                              = 20018,
        SpellFine                                                 = 20019,
        SpellGuilty                                               = 20020,
        SpellJudge                                                = 20021,
        SpellIntuition                                            = 20022,
        SpellRuneOfScorching                                      = 20023,
        SpellMagmaMinion                                          = 20024,
        SpellRecharge                                             = 20025,
        SpellOverload                                             = 20026,

        // Worker Types in the range [30000-35000].
        WorkPointConstructionPointHammering                       = 30000,
        /// <summary>
        /// Work points fill 30000 through 30033 in one unbroken run. WorkPointShutdown is the last
        /// of them, and 30034 is the next free value.
        /// </summary>
        WorkPointConstructionPointRepair                          = 30001,
        WorkPointConstructionPointSawing                          = 30002,
        WorkPointCook                                             = 30003,
        WorkPointDowse                                            = 30004,
        WorkPointDrinkingWater                                    = 30005,
        WorkPointDropOffPoint                                     = 30006,
        WorkPointEgg                                              = 30007,
        WorkPointEmptyField                                       = 30008,
        WorkPointMilk                                             = 30009,
        WorkPointTree                                             = 30010,
        WorkPointHoneycomb                                        = 30011,
        WorkPointIronOre                                          = 30012,
        WorkPointBlacksmithAnvil                                  = 30013,
        WorkPointBlacksmithSmelter                                = 30014,
        WorkPointBlacksmithWaterBarrel                            = 30015,
        WorkPointStone                                            = 30016,
        WorkPointTavernConversation                               = 30017,
        WorkPointTavernServing                                    = 30018,
        WorkPointTavernTableCleaning                              = 30019,
        WorkPointWheat                                            = 30020,
        WorkPointSleep                                            = 30021,
        WorkPointSitting                                          = 30022,
        WorkPointWoodcutterLever                                  = 30023,
        WorkPointWoodcutterLumberPush                             = 30024,
        WorkPointWoodcutterLumberPickup                           = 30025,
        WorkPointStoneCarving                                     = 30026,
        WorkPointFarmingTilling                                   = 30027,
        WorkPointFarmingScattering                                = 30028,
        WorkPointFarmingReaping                                   = 30029,
        WorkPointMerchant                                         = 30030,
        WorkPointPray                                             = 30031,
        WorkPointFarmingMilling                                   = 30032,

        WorkPointShutdown                                         = 30033,


        // Loot Profiles in the range [40000-45000]
        LootProfileOgreMines                                      = 40000,
        /// <summary>
        /// These six values cover 40000 through 40005. In LookupLootProfile the first five share
        /// one ten-entry table, and LootProfileMonasteryDwarvenKey has its own two-entry table.
        /// </summary>
        LootProfileOldForge                                       = 40001,
        LootProfileGoblinSwamp                                    = 40002,
        LootProfileGoblinSwampUrzal                               = 40003,
        LootProfileMonastery                                      = 40004,

        LootProfileMonasteryDwarvenKey                            = 40005,

        // Achievements in the range [50000-59999]
        AchievementDwarvenPortcullis                              = 50000,
    }
    #endregion


    #region Properties
    /// <summary>
    /// Cached singleton that the instance getter fills lazily. Until the first access it stays
    /// null, even if a ClassificationManager component already exists in the scene.
    /// </summary>
    static private ClassificationManager mInstance;
    /// <summary>
    /// Static flag that Initialize sets. The instance getter reads it to decide whether to call
    /// Initialize on the resolved component.
    /// </summary>
    static private bool mIsInitialized = false;

    /// <summary>
    /// Resolves the singleton in this order. First it uses the cached reference. Next it searches
    /// the loaded scenes for an existing component. Last it creates a new "ClassificationManager"
    /// object parented under a root "Managers" object, creating that root too if needed. The first
    /// successful access also runs Initialize.
    /// </summary>
    static public ClassificationManager instance
    {
        get
        {
            if (mInstance == null)
            {
                // FindObjectOfType returns only active objects. An inactive ClassificationManager
                // in the scene is therefore not found, and a second one gets created below.
                mInstance = FindObjectOfType(typeof(ClassificationManager)) as ClassificationManager;
                if (mInstance == null)
                {
                    // The leading slash makes GameObject.Find match only a root-level object named
                    // "Managers". An object with that name nested under another parent is not
                    // matched, and a new root is made instead.
                    GameObject root = GameObject.Find("/Managers");
                    if (root == null)
                    {
                        root = new GameObject("Managers");
                    }
                    GameObject mySingletonManager = new GameObject("ClassificationManager");
                    // Pawn it off as a child to our root node.
                    mInstance = mySingletonManager.AddComponent<ClassificationManager>();
                    // Unity runs the new component's Awake during the AddComponent call above. So
                    // useGUILayout is already false by the time mInstance is parented here.
                    mySingletonManager.transform.parent = root.transform;
                    DontDestroyOnLoad(mySingletonManager);
                }
            }

            // This check runs on every access. Because Initialize sets the flag, only the first
            // access calls through. That holds whether the instance was found in the scene or
            // created above.
            if (mIsInitialized == false)
            {
                mInstance.Initialize();
            }

            return mInstance;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Turning off useGUILayout makes Unity skip the GUILayout pass for any OnGUI on this
    /// component. This happens once, when the component wakes.
    /// </summary>
    public void Awake()
    {
        this.useGUILayout = false;
    }


    /// <summary>
    /// Only sets the static flag. A second call changes nothing. Being public, it can also be
    /// called directly without going through the instance property.
    /// </summary>
    public void Initialize()
    {
        if (mIsInitialized == false)
        {
            mIsInitialized = true;
        }
    }


    /// <summary>
    /// Builds a fresh CraftingRecipe for the given type. For a recipe type it fills both
    /// ingredients and transmuteToItems. For the listed equipment items it fills only
    /// transmuteToItems and adds no ingredients. Every other type returns null, so callers must
    /// null-check before reading the lists.
    /// </summary>
    static public CraftingRecipe LookupRecipe(ClassificationType type)
    {
        CraftingRecipe recipe = new CraftingRecipe();

        switch (type)
        {
            // The ingredient list includes the recipe classification itself with quantity 1,
            // followed by 2 iron ingots, 2 logs and 5 magic essence. The single output is 1
            // ItemAxeOfEvisceration.
            case ClassificationType.CraftingRecipeAxeOfEvisceration:
            {
                recipe.ingredients.Add(new CraftingIngredient(ClassificationType.CraftingRecipeAxeOfEvisceration, 1));
                recipe.ingredients.Add(new CraftingIngredient(ClassificationType.ItemIronIngot, 2));
                recipe.ingredients.Add(new CraftingIngredient(ClassificationType.ItemLog, 2));
                recipe.ingredients.Add(new CraftingIngredient(ClassificationType.ItemMagicEssence, 5));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemAxeOfEvisceration, 1));
                return recipe;
            }


            // Item cases add no ingredients and list only output items. For the axe this is 1 iron
            // ingot, 1 log and 2 magic essence. The other listed items give 1 ingot, 1 log and 1
            // essence each.
            case ClassificationType.ItemAxeOfEvisceration:
            {
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemIronIngot, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemLog, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemMagicEssence, 2));
                return recipe;
            }

            case ClassificationType.ItemDaggerShortBlade:
            {
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemIronIngot, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemLog, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemMagicEssence, 1));
                return recipe;
            }

            case ClassificationType.ItemHelmetDire:
            {
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemIronIngot, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemLog, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemMagicEssence, 1));
                return recipe;
            }

            case ClassificationType.ItemHelmetGladiator:
            {
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemIronIngot, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemLog, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemMagicEssence, 1));
                return recipe;
            }

            case ClassificationType.ItemRingOfSight:
            {
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemIronIngot, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemLog, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemMagicEssence, 1));
                return recipe;
            }

            case ClassificationType.ItemSwordRapier:
            {
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemIronIngot, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemLog, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemMagicEssence, 1));
                return recipe;
            }

            case ClassificationType.ItemSwordSteel:
            {
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemIronIngot, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemLog, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemMagicEssence, 1));
                return recipe;
            }

            // VenomFang is the only item case with a fourth output: 5 eggs on top of 1 ingot, 1
            // log and 1 essence.
            case ClassificationType.ItemSwordVenomFang:
            {
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemIronIngot, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemLog, 1));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemEgg, 5));
                recipe.transmuteToItems.Add(new CraftingIngredient(ClassificationType.ItemMagicEssence, 1));
                return recipe;
            }


            // The CraftingRecipe allocated at the top is discarded here. Any type not matched
            // above, such as ItemGold or Unassigned, yields null.
            default:
            {
                return null;
            }
        }
    }


    /// <summary>
    /// Appends pooled ModifierEffect objects to the caller's list. It does not clear the list
    /// first. Unmatched types add nothing and leave the list untouched, so a null list throws only
    /// for the three listed types.
    /// </summary>
    static public void LookupModifiers(ClassificationType type, List<ModifierEffect> pModifierEffects)
    {
        switch (type)
        {
            case ClassificationType.ItemAxeOfEvisceration:
            {
                // Eviscerate hits an enemy over time as physical damage with modifierValue 3. It
                // is the only case here that passes an explicit value.
                pModifierEffects.Add(GetModifier(ModifierType.Eviscerate, ModifierAreaOfEffect.Enemy, ModifierDurationType.OverTime, DamageType.Physical, 3));
                return;
            }

            case ClassificationType.SpellBless:
            {
                // No damage type or value is given, so GetModifier's defaults apply:
                // DamageType.None and modifierValue 0.
                pModifierEffects.Add(GetModifier(ModifierType.CriticalHit, ModifierAreaOfEffect.AreaOfEffect, ModifierDurationType.Oneshot));
                return;
            }

            case ClassificationType.SpellFireball:
            {
                // The damage type is Fire, but no value is passed, so modifierValue is the default
                // 0.
                pModifierEffects.Add(GetModifier(ModifierType.Damage, ModifierAreaOfEffect.Enemy, ModifierDurationType.OverTime, DamageType.Fire));
                return;
            }
        }
    }


    /// <summary>
    /// Maps a ClassificationType to display text. Most cases return LocalizationManager.Get with a
    /// fixed key, so the actual text depends on that manager's tables. A few cases return literals.
    /// Every type not listed, including spells, work points, loot profiles and several characters
    /// and items, falls to "Unknown".
    /// </summary>
    static public string Lookup(ClassificationType pClassificationType)
    {
        switch (pClassificationType)
        {
            #region Buildings
            case ClassificationType.BuildingHumanBarracks:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGBARRACKS");
            }
                
            case ClassificationType.BuildingHumanBeeYard:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGBEEYARD");
            }
                
            case ClassificationType.BuildingHumanChickenCoup:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGCHICKENCOUP");
            }
                
            case ClassificationType.BuildingHumanCottage:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGCOTTAGE");
            }
                
            case ClassificationType.BuildingHumanCowPasture:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGCOTTAGE");
            }
                
            case ClassificationType.BuildingHumanFarmersField:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGFARMERSFIELD");
            }
                
            case ClassificationType.BuildingHumanIronOreMine:
            {
                // Uses the same key as WorldResourceIronOre further down. The quarry/stone and
                // lumber camp/wood pairs also share keys, so building and world resource show the
                // same name.
                return LocalizationManager.Get("GLOSSARY_RESOURCEIRONMINE");
            }
                
            case ClassificationType.BuildingHumanLumberCamp:
            {
                return LocalizationManager.Get("GLOSSARY_RESOURCELUMBERCAMP");
            }
                
            case ClassificationType.BuildingHumanMonastery:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGMONASTERY");
            }
                
            case ClassificationType.BuildingHumanQuarry:
            {
                return LocalizationManager.Get("GLOSSARY_RESOURCESTONEQUARRY");
            }
                
            case ClassificationType.BuildingHumanSmelt:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGIRONSMELT");
            }
                
            case ClassificationType.BuildingHumanStonecutterLodge:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGSTONECUTTERLODGE");
            }
                
            case ClassificationType.BuildingHumanStorehouse:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGSTOREHOUSE");
            }
                
            case ClassificationType.BuildingHumanTavern:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGTAVERN");
            }
                
            case ClassificationType.BuildingHumanWell:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGWELL");
            }
                
            case ClassificationType.BuildingHumanWindmill:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGWINDMILL");
            }

            case ClassificationType.BuildingHumanWoodcutterLodge:
            {
                return LocalizationManager.Get("GLOSSARY_BUILDINGWOODCUTTERHUT");
            }
            #endregion


            #region Characters
            case ClassificationType.CharacterAnimalGiantRat:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_ANIMAL_GIANTRAT");
            }

            case ClassificationType.CharacterGoblinArcher:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_GOBLIN_ARCHER");
            }

            case ClassificationType.CharacterGoblinFarmer:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_GOBLIN_FARMER");
            }

            case ClassificationType.CharacterGoblinMiner:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_GOBLIN_MINER");
            }

            case ClassificationType.CharacterGoblinSapper:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_GOBLIN_SAPPER");
            }

            case ClassificationType.CharacterGoblinScout:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_GOBLIN_SCOUT");
            }

            case ClassificationType.CharacterGoblinStonecutter:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_GOBLIN_STONECUTTER");
            }

            case ClassificationType.CharacterGoblinWarrior:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_GOBLIN_WARRIOR");
            }

            case ClassificationType.CharacterGoblinWitchdoctor:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_GOBLIN_WITCHDOCTOR");
            }

            case ClassificationType.CharacterGoblinWoodcutter:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_GOBLIN_WOODCUTTER");
            }

            case ClassificationType.CharacterGolemGuardian:
            {
                return LocalizationManager.Get("GLOSSARY_GOLEM_IRON");
            }

            case ClassificationType.CharacterHumanAdvisor:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_ADVISOR");
            }

            case ClassificationType.CharacterHumanFarmer:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_FARMER");
            }

            case ClassificationType.CharacterHumanInnkeeper:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_INNKEEPER");
            }

            case ClassificationType.CharacterHumanKnight:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_KNIGHT");
            }

            case ClassificationType.CharacterHumanStonecutter:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_STONECUTTER");
            }

            case ClassificationType.CharacterHumanMilitia:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_MILITIA");
            }

            case ClassificationType.CharacterHumanMiner:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_MINER");
            }

            case ClassificationType.CharacterHumanMonk:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_MONK");
            }

            case ClassificationType.CharacterHumanPeasantMale:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_PEASANTMALE");
            }

            case ClassificationType.CharacterHumanPeasantFemale:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_PEASANTFEMALE");
            }

            case ClassificationType.CharacterHumanWizard:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_WIZARD");
            }

            case ClassificationType.CharacterHumanWoodcutter:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_HUMAN_WOODCUTTER");
            }

            case ClassificationType.CharacterOgreWarrior:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_OGRE_FOREMAN");
            }

            case ClassificationType.CharacterOgreBodyguard:
            {
                return LocalizationManager.Get("GLOSSARY_CHARACTER_OGRE_BODYGUARDCHAMPION");
            }

            // Snow and Feral werewolves fall through to one shared key. CharacterWerewolfMonk has
            // no case of its own and so returns "Unknown". The same goes for the dwarven ghosts,
            // heroes, kobold, chicken, Hobbles and CharacterWerefuDisciple.
            case ClassificationType.CharacterWerewolfSnow:
            case ClassificationType.CharacterWerewolfFeral:
            {
                return LocalizationManager.Get("GLOSSARY_WEREWOLFMONK");
            }
            #endregion


            #region Items
            case ClassificationType.ItemDrinkingWater:
            {
                return LocalizationManager.Get("INVENTORY_WATERBUCKET");
            }

            case ClassificationType.ItemEgg:
            {
                return LocalizationManager.Get("INVENTORY_EGG");
            }

            case ClassificationType.ItemFlour:
            {
                return LocalizationManager.Get("INVENTORY_FLOUR");
            }

            case ClassificationType.ItemGemOfRebooting:
            {
                return LocalizationManager.Get("INVENTORY_GEMOFREBOOTING");
            }

            case ClassificationType.ItemGold:
            {
                return LocalizationManager.Get("INVENTORY_GOLD");
            }

            case ClassificationType.ItemHoneycomb:
            {
                return LocalizationManager.Get("INVENTORY_HONEYCOMB");
            }

            case ClassificationType.ItemIronIngot:
            {
                return LocalizationManager.Get("INVENTORY_IRONINGOT");
            }

            // Hammered and smelted ingots use the same key as the plain ingot. All three item
            // types therefore display the same name.
            case ClassificationType.ItemIronIngotHammered:
            {
                return LocalizationManager.Get("INVENTORY_IRONINGOT");
            }

            case ClassificationType.ItemIronIngotSmelted:
            {
                return LocalizationManager.Get("INVENTORY_IRONINGOT");
            }

            case ClassificationType.ItemIronOre:
            {
                return LocalizationManager.Get("INVENTORY_IRONORE");
            }

            case ClassificationType.ItemKeyBronze:
            {
                return LocalizationManager.Get("INVENTORY_KEYBRONZE");
            }

            case ClassificationType.ItemKeyGold:
            {
                return LocalizationManager.Get("INVENTORY_KEYGOLD");
            }

            case ClassificationType.ItemKeySilver:
            {
                return LocalizationManager.Get("INVENTORY_KEYSILVER");
            }

            case ClassificationType.ItemKeySlaver:
            {
                return LocalizationManager.Get("INVENTORY_KEYSLAVER");
            }

            case ClassificationType.ItemMead:
            {
                return LocalizationManager.Get("INVENTORY_MEAD");
            }

            case ClassificationType.ItemMilk:
            {
                return LocalizationManager.Get("INVENTORY_MILK");
            }

            case ClassificationType.ItemPlank:
            {
                return LocalizationManager.Get("INVENTORY_WOODPLANK");
            }

            case ClassificationType.ItemPotionHealth:
            {
                return LocalizationManager.Get("INVENTORY_POTIONHEALTH");
            }

            case ClassificationType.ItemMagicEssence:
            {
                return LocalizationManager.Get("INVENTORY_MAGICESSENCE");
            }

            case ClassificationType.ItemPotionPower:
            {
                return LocalizationManager.Get("INVENTORY_POTIONPOWER");
            }

            case ClassificationType.ItemStone:
            {
                return LocalizationManager.Get("INVENTORY_STONE");
            }

            case ClassificationType.ItemTankardEmpty:
            {
                return LocalizationManager.Get("INVENTORY_TANKARDEMPTY");
            }

            case ClassificationType.ItemWheat:
            {
                return LocalizationManager.Get("INVENTORY_WHEAT");
            }

            case ClassificationType.ItemLog:
            {
                return LocalizationManager.Get("INVENTORY_WOODLOG");
            }
            #endregion

            #region Mood
            case ClassificationType.MoodGuard:
            {
                // Returned as a literal rather than through LocalizationManager. Unlike the other
                // moods, it is not looked up by key.
                return "Guard";
            }

            case ClassificationType.MoodHappy:
            {
                return LocalizationManager.Get("UI_MOOD_HAPPY");
            }

            case ClassificationType.MoodUnhappy:
            {
                return LocalizationManager.Get("UI_MOOD_UNHAPPY");
            }

            case ClassificationType.MoodThirsty:
            {
                return LocalizationManager.Get("UI_MOOD_THIRSTY");
            }

            case ClassificationType.MoodRandy:
            {
                return LocalizationManager.Get("UI_MOOD_RANDY");
            }

            case ClassificationType.MoodMischievous:
            {
                return LocalizationManager.Get("UI_MOOD_MISCHIEVOUS");
            }
            #endregion

            #region World Resources
            case ClassificationType.WorldResourceIronOre:
            {
                return LocalizationManager.Get("GLOSSARY_RESOURCEIRONMINE");
            }

            case ClassificationType.WorldResourceStone:
            {
                return LocalizationManager.Get("GLOSSARY_RESOURCESTONEQUARRY");
            }

            case ClassificationType.WorldResourceWood:
            {
                return LocalizationManager.Get("GLOSSARY_RESOURCELUMBERCAMP");
            }
            #endregion

            // Catches Unassigned and every value without a case. For example, ItemSwordSteel (334)
            // has no case above and returns "Unknown".
            case ClassificationType.Unassigned:
            default:
            {
                return "Unknown";
            }
        }
    }


    /// <summary>
    /// Maps an item category to its localized label. Belt and Key have no case, so they return the
    /// literal "Unassigned", the same as the Unassigned member itself.
    /// </summary>
    static public string Lookup(ItemCategoryType pItemCategoryType)
    {
        switch (pItemCategoryType)
        {
            case ItemCategoryType.Axe:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_AXE");
            }

            case ItemCategoryType.Boots:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_BOOTS");
            }

            case ItemCategoryType.Bow:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_BOW");
            }

            case ItemCategoryType.Bracer:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_BRACER");
            }

            case ItemCategoryType.Cloak:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_CLOAK");
            }

            case ItemCategoryType.Crossbow:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_CROSSBOW");
            }

            case ItemCategoryType.Dagger:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_DAGGER");
            }

            case ItemCategoryType.Fist:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_FISTWEAPON");
            }

            case ItemCategoryType.Gem:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_GEM");
            }

            case ItemCategoryType.Gloves:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_GLOVES");
            }

            case ItemCategoryType.Hat:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_HAT");
            }

            case ItemCategoryType.Helmet:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_HELMET");
            }

            case ItemCategoryType.Mace:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_MACE");
            }

            case ItemCategoryType.Misc:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_MISC");
            }

            case ItemCategoryType.Pants:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_PANTS");
            }

            case ItemCategoryType.Pauldrons:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_PAULDRONS");
            }

            case ItemCategoryType.Polearm:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_POLEARM");
            }

            case ItemCategoryType.Potion:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_POTION");
            }

            case ItemCategoryType.Resource:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_RESOURCE");
            }

            case ItemCategoryType.Ring:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_RING");
            }

            case ItemCategoryType.Shield:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_SHIELD");
            }

            case ItemCategoryType.Spear:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_SPEAR");
            }

            case ItemCategoryType.Staff:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_STAFF");
            }

            case ItemCategoryType.Sword:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_SWORD");
            }

            case ItemCategoryType.Trinket:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_TRINKET");
            }

            case ItemCategoryType.Wand:
            {
                return LocalizationManager.Get("INVENTORY_CATEGORY_WAND");
            }

            default:
            {
                return "Unassigned";
            }
        }
    }

    /// <summary>
    /// Every attribute except XP goes through a character-sheet key. XP returns the literal "XP".
    /// Unassigned and any value outside the enum return "Unassigned".
    /// </summary>
    static public string Lookup(Attribute pAttribute)
    {
        switch (pAttribute)
        {
            case Attribute.Agility:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_AGILITY");
            }

            case Attribute.Health:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_HEALTH");
            }

            case Attribute.Level:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_LEVEL");
            }

            case Attribute.Mind:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_MIND");
            }

            case Attribute.Power:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_POWER");
            }

            case Attribute.Strength:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_STRENGTH");
            }

            case Attribute.Vitality:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_VITALITY");
            }

            case Attribute.XP:
            {
                return "XP";
            }

            case Attribute.Unassigned:
            default:
            {
                return "Unassigned";
            }
        }
    }


    /// <summary>
    /// Unassigned and any out-of-range byte return string.Empty here, unlike the word defaults of
    /// the other Lookup overloads. A caller that shows the result gets blank text for those values.
    /// </summary>
    static public string Lookup(Rarity pRarity)
    {
        switch (pRarity)
        {
            case Rarity.Common:
            {
                return LocalizationManager.Get("INVENTORY_RARITY_COMMON");
            }

            case Rarity.Epic:
            {
                return LocalizationManager.Get("INVENTORY_RARITY_EPIC");
            }

            case Rarity.Legendary:
            {
                return LocalizationManager.Get("INVENTORY_RARITY_LEGENDARY");
            }

            case Rarity.Rare:
            {
                return LocalizationManager.Get("INVENTORY_RARITY_RARE");
            }

            case Rarity.Uncommon:
            {
                return LocalizationManager.Get("INVENTORY_RARITY_UNCOMMON");
            }

            case Rarity.Unassigned:
            default:
            {
                return string.Empty;
            }
        }
    }


    /// <summary>
    /// Inventory maps to the backpack key, not an "inventory" key. None and unknown values return
    /// string.Empty.
    /// </summary>
    static public string Lookup(WornType pWornType)
    {
        switch (pWornType)
        {
            case WornType.Back:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_BACK");
            }

            case WornType.Belt:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_BELT");
            }

            case WornType.Chest:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_CHEST");
            }

            case WornType.Feet:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_FEET");
            }

            case WornType.Forearms:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_FOREARMS");
            }

            case WornType.Hands:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_HANDS");
            }

            case WornType.Head:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_HEAD");
            }

            case WornType.Inventory:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_BACKPACK");
            }

            case WornType.Legs:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_LEGS");
            }

            case WornType.MainHand:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_MAINHAND");
            }

            case WornType.OffHand:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_OFFHAND");
            }

            case WornType.Finger:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_FINGER");
            }

            case WornType.Shoulders:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_SHOULDERS");
            }

            case WornType.TwoHanded:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_TWOHANDED");
            }

            case WornType.None:
            default:
            {
                return string.Empty;
            }
        }
    }


    /// <summary>
    /// The default label sits first in the switch. Case order has no effect in C#. Accuracy and
    /// Charisma have no case, so they also return string.Empty. Damage, DamageMelee and
    /// DamagePhysical share the physical-damage key. Stun, Eviscerate, Ignite, Curse and Fear use
    /// _VERB keys.
    /// </summary>
    static public string Lookup(ModifierType pModifierType)
    {
        switch (pModifierType)
        {
            case ModifierType.None:
            default:
            {
                return string.Empty;
            }

            case ModifierType.Armour:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_ARMOR");
            }

            case ModifierType.LifeSteal:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_LIFESTEAL");
            }

            case ModifierType.ReflectDamage:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_REFLECTDAMAGE");
            }

            case ModifierType.Agility:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_AGILITY");
            }

            case ModifierType.Mind:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_MIND");
            }

            case ModifierType.Strength:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_STRENGTH");
            }

            case ModifierType.Vitality:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_VITALITY");
            }

            case ModifierType.Health:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_HEALTH");
            }

            case ModifierType.Power:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_POWER");
            }

            case ModifierType.Evade:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_EVADE");
            }

            case ModifierType.MovementSpeed:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_MOVEMENT");
            }

            case ModifierType.ResistenceFire:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_RESISTENCEFIRE");
            }

            case ModifierType.ResistenceFrost:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_RESISTENCEFROST");
            }

            case ModifierType.ResistencePoison:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_RESISTENCEPOISON");
            }

            case ModifierType.ResistenceNature:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_RESISTENCENATURE");
            }

            case ModifierType.ResistenceHoly:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_RESISTENCEHOLY");
            }

            case ModifierType.ResistenceShadow:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_RESISTENCESHADOW");
            }

            case ModifierType.ResistenceElectrical:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_RESISTENCESHADOW");
            }

            case ModifierType.RegenHealth:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_REGENHEALTH");
            }

            case ModifierType.RegenPower:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_REGENPOWER");
            }

            case ModifierType.CriticalHit:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_CRITICALCHANCE");
            }

            case ModifierType.Damage:
            case ModifierType.DamageMelee:
            case ModifierType.DamagePhysical:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_DAMAGEPHYSICAL");
            }

            case ModifierType.DamageRanged:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_DAMAGERANGED");
            }

            case ModifierType.DamageMagical:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_DAMAGEMAGICAL");
            }

            case ModifierType.DamageFire:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_DAMAGEFIRE");
            }

            case ModifierType.DamageFrost:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_DAMAGEFROST");
            }

            case ModifierType.DamagePoison:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_DAMAGEPOISON");
            }

            case ModifierType.DamageNature:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_DAMAGENATURE");
            }

            case ModifierType.DamageHoly:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_DAMAGEHOLY");
            }

            case ModifierType.DamageShadow:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_DAMAGESHADOW");
            }

            case ModifierType.DamageElectrical:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_DAMAGEELECTRICAL");
            }

            case ModifierType.Stun:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_STUN_VERB");
            }

            case ModifierType.Eviscerate:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_EVISCERATE_VERB");
            }

            case ModifierType.Ignite:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_IGNITE_VERB");
            }

            case ModifierType.Curse:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_CURSE_VERB");
            }

            case ModifierType.Fear:
            {
                return LocalizationManager.Get("UI_CHARACTERSHEET_FEAR_VERB");
            }
        }
    }
    #endregion


    /// <summary>
    /// Returns a prefab name string for the listed characters and ItemEgg. Everything else returns
    /// string.Empty, including GiantRat, Chicken, the heroes, GoblinFarmer, TargetDummy and
    /// Hobbles, so callers need an empty check. For example, CharacterHumanKnight gives "Human
    /// Knight_Prefab".
    /// </summary>
    static public string LookupPrefab(ClassificationType pClassificationType)
    {
        switch (pClassificationType)
        {
            case ClassificationType.CharacterDwarvenBlacksmithGhost:
            {
                return "Ghost Dwarven Blacksmith_Prefab";
            }

            case ClassificationType.CharacterDwarvenGuardianGhost:
            {
                return "Ghost Dwarven Guardian_Prefab";
            }

            case ClassificationType.CharacterGoblinArcher:
            {
                return "Goblin Archer_Prefab";
            }

            case ClassificationType.CharacterGoblinMiner:
            {
                return "Goblin Miner_Prefab";
            }

            case ClassificationType.CharacterGoblinSapper:
            {
                return "Goblin Sapper_Prefab";
            }

            case ClassificationType.CharacterGoblinScout:
            {
                return "Goblin Scout_Prefab";
            }

            case ClassificationType.CharacterGoblinStonecutter:
            {
                return "Goblin Stonecutter_Prefab";
            }


            case ClassificationType.CharacterGoblinWarrior:
            {
                return "Goblin Warrior_Prefab";
            }


            case ClassificationType.CharacterGoblinWitchdoctor:
            {
                return "Goblin Witchdoctor_Prefab";
            }


            case ClassificationType.CharacterGoblinWoodcutter:
            {
                return "Goblin Woodcutter_Prefab";
            }

            case ClassificationType.CharacterGolemGuardian:
            {
                return "Golem_Prefab";
            }

            case ClassificationType.CharacterHumanAdvisor:
            {
                return "Human Advisor_Prefab";
            }

            case ClassificationType.CharacterHumanFarmer:
            {
                return "Human Farmer_Prefab";
            }

            case ClassificationType.CharacterHumanInnkeeper:
            {
                return "Human Innkeeper_Prefab";
            }

            case ClassificationType.CharacterHumanKnight:
            {
                return "Human Knight_Prefab";
            }

            case ClassificationType.CharacterHumanMilitia:
            {
                return "Human Militia_Prefab";
            }

            case ClassificationType.CharacterHumanMiner:
            {
                return "Human Miner_Prefab";
            }

            case ClassificationType.CharacterHumanMonk:
            {
                return "Human Monk_Prefab";
            }

            case ClassificationType.CharacterHumanPeasantFemale:
            {
                return "Human Peasant Female_Prefab";
            }

            case ClassificationType.CharacterHumanPeasantMale:
            {
                return "Human Peasant Male_Prefab";
            }

            case ClassificationType.CharacterHumanStonecutter:
            {
                return "Human Stonecutter_Prefab";
            }

            case ClassificationType.CharacterHumanWizard:
            {
                return "Human Wizard_Prefab";
            }

            case ClassificationType.CharacterHumanWoodcutter:
            {
                return "Human Woodcutter_Prefab";
            }

            case ClassificationType.CharacterKoboldWarrior:
            {
                return "Kobold Warrior_Prefab";
            }

            case ClassificationType.CharacterOgreWarrior:
            {
                return "Ogre_Prefab";
            }

            case ClassificationType.CharacterOgreBodyguard:
            {
                return "Ogre Bodyguard_Prefab";
            }

            case ClassificationType.CharacterWerefuDisciple:
            {
                return "Werewolf Disciple_Prefab";
            }

            case ClassificationType.CharacterWerewolfFeral:
            {
                return "Werewolf_Feral_Prefab";
            }

            case ClassificationType.CharacterWerewolfMonk:
            {
                return "Werewolf_Monk_Prefab";
            }

            case ClassificationType.CharacterWerewolfSnow:
            {
                return "WerewolfWarrior_Prefab";
            }

            case ClassificationType.ItemEgg:
            {
                return "Egg_Prefab";
            }

            default:
            {
                return string.Empty;
            }
        }
    }


    /// <summary>
    /// Creates a new LootProfile on every call, so no two callers share one. The method never
    /// returns null, because the default branch still fills one gold entry. Each branch calls
    /// Initialize with a slot count and then SetItem for indices 0 through count - 1.
    /// </summary>
    static public LootProfile LookupLootProfile(ClassificationType type)
    {
        LootProfile profile = new LootProfile();

        switch (type)
        {
            case ClassificationType.CharacterKoboldWarrior:
            {
                // The count of 11 matches indices 0 through 10 below. When adding or removing an
                // entry, keep the Initialize argument equal to the number of SetItem calls.
                profile.Initialize(11);
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(1, 5));
                profile.SetItem(1, ClassificationType.ItemStone, 1.00f, new Range<int>(1, 5));
                // These are the same eight equipment items as the shared location table, but with
                // a float of 0.05 instead of 0.2. Index 10 adds a bronze key at 0.2 that the
                // location table lacks.
                profile.SetItem(2, ClassificationType.ItemAxeOfEvisceration, 0.05f, new Range<int>(1, 1));
                profile.SetItem(3, ClassificationType.ItemDaggerShortBlade, 0.05f, new Range<int>(1, 1));
                profile.SetItem(4, ClassificationType.ItemHelmetDire, 0.05f, new Range<int>(1, 1));
                profile.SetItem(5, ClassificationType.ItemHelmetGladiator, 0.05f, new Range<int>(1, 1));
                profile.SetItem(6, ClassificationType.ItemRingOfSight, 0.05f, new Range<int>(1, 1));
                profile.SetItem(7, ClassificationType.ItemSwordRapier, 0.05f, new Range<int>(1, 1));
                profile.SetItem(8, ClassificationType.ItemSwordSteel, 0.05f, new Range<int>(1, 1));
                profile.SetItem(9, ClassificationType.ItemSwordVenomFang, 0.05f, new Range<int>(1, 1));
                profile.SetItem(10, ClassificationType.ItemKeyBronze, 0.2f, new Range<int>(1, 1));
                break;
            }

            
            case ClassificationType.CharacterWerewolfMonk:
            {
                profile.Initialize(2);
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(25, 50));
                profile.SetItem(1, ClassificationType.ItemKeyBronze, 1.00f, new Range<int>(1, 1));
                break;
            }


            case ClassificationType.CharacterOgreBodyguard:
            {
                profile.Initialize(2);
                profile.SetItem(0, ClassificationType.ItemKeySlaver, 1.00f, new Range<int>(1, 1));
                profile.SetItem(1, ClassificationType.ItemOgreWisdomTooth, 0.10f, new Range<int>(1, 1));
                break;
            }


            case ClassificationType.CharacterOgreWarrior:
            {
                profile.Initialize(3);
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(25, 50));
                profile.SetItem(1, ClassificationType.ItemKeyBronze, 1.00f, new Range<int>(1, 1));
                profile.SetItem(2, ClassificationType.ItemOgreWisdomTooth, 0.05f, new Range<int>(1, 1));
                break;
            }
            

            case ClassificationType.CharacterGoblinArcher:
            {
                profile.Initialize(2);
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(5, 10));
                profile.SetItem(1, ClassificationType.ItemKeySlaver, 0.25f, new Range<int>(1, 1));
                break;
            }


            case ClassificationType.CharacterGoblinWarrior:
            {
                profile.Initialize(2);
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(5, 10));
                profile.SetItem(1, ClassificationType.ItemKeySlaver, 1.00f, new Range<int>(1, 1));
                break;
            }


            case ClassificationType.CharacterDwarvenBlacksmithGhost:
            {
                profile.Initialize(3);
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(5, 10));
                profile.SetItem(1, ClassificationType.ItemKeyBronze, 0.50f, new Range<int>(1, 1));
                profile.SetItem(2, ClassificationType.ItemIronOre, 0.50f, new Range<int>(1, 5));
                break;
            }


            case ClassificationType.CharacterDwarvenGuardianGhost:
            {
                profile.Initialize(2);
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(5, 10));
                profile.SetItem(1, ClassificationType.ItemKeySilver, 0.50f, new Range<int>(1, 1));
                break;
            }


            case ClassificationType.CharacterGoblinWitchdoctor:
            {
                profile.Initialize(3);
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(5, 10));
			    // The range is (2, 2), unlike the (1, 1) key entries elsewhere, so both ends of
			    // the range are 2.
			    profile.SetItem(1, ClassificationType.ItemKeySlaver, 1.00f, new Range<int>(2, 2));
			    profile.SetItem(2, ClassificationType.ItemSwordVenomFang, 1.00f, new Range<int>(1, 1));
                break;
            }


            case ClassificationType.LootProfileMonasteryDwarvenKey:
            {
                profile.Initialize(2);
                // This is the largest gold range in any table here, 500 to 1000, against 1 to 50
                // in the others.
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(500, 1000));
                profile.SetItem(1, ClassificationType.ItemKeyDwarven, 1.00f, new Range<int>(1, 1));
                break;
            }


            // These five location profiles fall through to one shared ten-slot table. Changing it
            // changes all five at once.
            case ClassificationType.LootProfileOgreMines:
            case ClassificationType.LootProfileOldForge:
            case ClassificationType.LootProfileGoblinSwamp:
            case ClassificationType.LootProfileGoblinSwampUrzal:
            case ClassificationType.LootProfileMonastery:
            {
                profile.Initialize(10);
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(1, 5));
                profile.SetItem(1, ClassificationType.ItemStone, 1.00f, new Range<int>(1, 5));
                profile.SetItem(2, ClassificationType.ItemAxeOfEvisceration, 0.2f, new Range<int>(1, 1));
                profile.SetItem(3, ClassificationType.ItemDaggerShortBlade, 0.2f, new Range<int>(1, 1));
                profile.SetItem(4, ClassificationType.ItemHelmetDire, 0.2f, new Range<int>(1, 1));
                profile.SetItem(5, ClassificationType.ItemHelmetGladiator, 0.2f, new Range<int>(1, 1));
                profile.SetItem(6, ClassificationType.ItemRingOfSight, 0.2f, new Range<int>(1, 1));
                profile.SetItem(7, ClassificationType.ItemSwordRapier, 0.2f, new Range<int>(1, 1));
                profile.SetItem(8, ClassificationType.ItemSwordSteel, 0.2f, new Range<int>(1, 1));
                profile.SetItem(9, ClassificationType.ItemSwordVenomFang, 0.2f, new Range<int>(1, 1));
                break;
            }


            // The profile for ItemGemOfRebooting lists the gem itself as its only entry, with a
            // range of exactly 1.
            case ClassificationType.ItemGemOfRebooting:
            {
                profile.Initialize(1);
                profile.SetItem(0, ClassificationType.ItemGemOfRebooting, 1.00f, new Range<int>(1, 1));
                break;
            }


            // Any type without a case lands here, including Unassigned and characters such as
            // CharacterGoblinScout. It gets one slot of ItemGold with a range of 5 to 10.
            default:
            {
                profile.Initialize(1);
                profile.SetItem(0, ClassificationType.ItemGold, 1.00f, new Range<int>(5, 10));
                break;
            }
        }

        return profile;
    }


    /// <summary>
    /// Maps 14 resource items to sprite names that follow the pattern
    /// "resources-icon-&lt;name&gt;-resourceonly". Any other type returns string.Empty. For
    /// example, ItemStoneBlock gives "resources-icon-stoneblock-resourceonly", while
    /// ItemIronIngotHammered has no case and gives an empty string.
    /// </summary>
    static public string GetResourceSpriteName(ClassificationType classificationType)
    {
        switch (classificationType)
        {
            case ClassificationType.ItemEgg:
            {
                return "resources-icon-egg-resourceonly";
            }
            case ClassificationType.ItemFlour:
            {
                return "resources-icon-flour-resourceonly";
            }
            case ClassificationType.ItemGold:
            {
                return "resources-icon-gold-resourceonly";
            }
            case ClassificationType.ItemHoneycomb:
            {
                return "resources-icon-honeycomb-resourceonly";
            }
            case ClassificationType.ItemIronIngot:
            {
                return "resources-icon-ironingot-resourceonly";
            }
            case ClassificationType.ItemIronOre:
            {
                return "resources-icon-ironore-resourceonly";
            }
            case ClassificationType.ItemLog:
            {
                return "resources-icon-log-resourceonly";
            }
            case ClassificationType.ItemMagicEssence:
            {
                return "resources-icon-magicessence-resourceonly";
            }
            case ClassificationType.ItemMead:
            {
                return "resources-icon-mead-resourceonly";
            }
            case ClassificationType.ItemMilk:
            {
                return "resources-icon-milk-resourceonly";
            }
            case ClassificationType.ItemPlank:
            {
                return "resources-icon-plank-resourceonly";
            }
            case ClassificationType.ItemStone:
            {
                return "resources-icon-stone-resourceonly";
            }
            case ClassificationType.ItemStoneBlock:
            {
                return "resources-icon-stoneblock-resourceonly";
            }
            case ClassificationType.ItemWheat:
            {
                return "resources-icon-wheat-resourceonly";
            }

            default:
            {
                return string.Empty;
            }
        }
    }


    /// <summary>
    /// Takes a ModifierEffect from the shared class pool and overwrites its five fields with the
    /// arguments. The optional damage type and value default to None and 0 when the caller omits
    /// them, as SpellBless does.
    /// </summary>
    static private ModifierEffect GetModifier(ModifierType pModifierType, ModifierAreaOfEffect pModifierAreaOfEffect, ModifierDurationType pModifierDuration, DamageType pDamageType = DamageType.None, int pModifierValue = 0)
    {
        // The "as" cast yields null if the pool returns an object of another type. In that case
        // the first assignment below throws NullReferenceException.
        var modifierEffect = ClassPoolManager.instance.GetFromPool<ModifierEffect>() as ModifierEffect;

        modifierEffect.modifierType = pModifierType;
        modifierEffect.modifierAreaOfEffect = pModifierAreaOfEffect;
        modifierEffect.modifierDurationType = pModifierDuration;
        modifierEffect.damageType = pDamageType;
        // modifierValue is set on every call, including to 0 when omitted. So a value left on a
        // pooled object from an earlier use does not carry into this effect.
        modifierEffect.modifierValue = pModifierValue;
        return modifierEffect;
    }
}
