/*
 * Holds per-civ lookup tables and helpers. A civ's index is the position of the player's civ name
 * in m_CivNameArray, and that one index selects the name prefix, the rows of the age-tech tables
 * and the Norse wall choice. The fortress and tower helpers join the prefix to a building name.
 * UtilsCH_GetMiscTechByTypeAndAge reads the wall or tower tech for an age. UtilsCH_UpgradeTech
 * adds a trigger that switches on the start or age tech, either at once or on a timer. All six
 * civs share one unit roster and one factory list.
 */
using System;

public enum FactorySubType
{
    INF01,
    INF02,
    ARC01,
    CAV01,
    CAV02,
    SIE01,
    FORT,
    PALI,
    SPC01,
    SPC02
}

public enum EnumGameOfUnit
{
    Early,
    Mid,
    Late
}

/// <summary>
/// Any value other than TechTOW takes the walls path in UtilsCH_GetMiscTechByTypeAndAge.
/// </summary>
public enum MiscTechType
{
    TechWAL,
    TechTOW
}

/// <summary>
/// One pick request: a factory and its own age range. The tests show each entry keeps its own ages.
/// </summary>
public class RandomInfo
{
    public int MinAge { get; set; }
    public int MaxAge { get; set; }
    public FactorySubType ThisFactory { get; set; }
}

/// <summary>
/// Level 1 selects the civ's start tech. Levels 2 and up select column Level - 2 of the age tables.
/// </summary>
public class TechLevelSet
{
    public int Level { get; }

    public TechLevelSet(int level)
    {
        Level = level;
    }
}

public partial class RMScript
{
    /// <summary>
    /// UnitType has no civ prefix, while the names the tests get back carry one, such as
    /// Gr_Inf_Swordsman. MinAge is the first age (1 to 4) at which the unit is listed. Only
    /// Inf_Advisor sets IsAdvisor.
    /// </summary>
    public class UnitTechInfo
    {
        public string UnitType { get; }
        public FactorySubType SubType { get; }
        public int MinAge { get; }
        public bool IsAdvisor { get; }

        public UnitTechInfo(string unitType, FactorySubType subType, int minAge, bool isAdvisor = false)
        {
            UnitType = unitType;
            SubType = subType;
            MinAge = minAge;
            IsAdvisor = isAdvisor;
        }
    }

    public class FactoryInfo
    {
        public FactorySubType UnitProductionType { get; }

        public FactoryInfo(FactorySubType unitProductionType)
        {
            UnitProductionType = unitProductionType;
        }
    }

    /// <summary>
    /// The two arrays are parallel: the same index gives a civ and its prefix, and index 5 (Norse)
    /// is the one UtilsCH_GetMiscTechByTypeAndAge checks.
    /// </summary>
    private string[] m_CivNameArray = new string[]{"Greek", "Egyptian", "Celtic", "Persian", "Babylonian", "Norse"};
    private string[] m_CivPrefixArray = new string[]{"Gr_", "Eg_", "Ce_", "Pe_", "Ba_", "No_"};

    // Indexed by (int)FactorySubType: each factory produces its own subtype.
    private static readonly System.Collections.Generic.List<RMScript.FactoryInfo> m_Factories = new System.Collections.Generic.List<RMScript.FactoryInfo>{
        new RMScript.FactoryInfo(FactorySubType.INF01), new RMScript.FactoryInfo(FactorySubType.INF02),
        new RMScript.FactoryInfo(FactorySubType.ARC01), new RMScript.FactoryInfo(FactorySubType.CAV01),
        new RMScript.FactoryInfo(FactorySubType.CAV02), new RMScript.FactoryInfo(FactorySubType.SIE01),
        new RMScript.FactoryInfo(FactorySubType.FORT), new RMScript.FactoryInfo(FactorySubType.PALI),
        new RMScript.FactoryInfo(FactorySubType.SPC01), new RMScript.FactoryInfo(FactorySubType.SPC02)
    };

    /// <summary>
    /// Some factory subtypes have units only from a later age. FORT has only Inf_Guard at age 3,
    /// PALI only Sie_Ballista at age 4, and SIE01 starts at age 3.
    /// </summary>
    private static readonly System.Collections.Generic.List<RMScript.UnitTechInfo> m_Units = new System.Collections.Generic.List<RMScript.UnitTechInfo>{
        new RMScript.UnitTechInfo("Inf_Spearman", FactorySubType.INF01, 1),
        new RMScript.UnitTechInfo("Inf_Swordsman", FactorySubType.INF01, 2),
        new RMScript.UnitTechInfo("Inf_Advisor", FactorySubType.INF01, 2, true),
        new RMScript.UnitTechInfo("Inf_Pikeman", FactorySubType.INF01, 3),
        new RMScript.UnitTechInfo("Inf_Champion", FactorySubType.INF01, 4),
        new RMScript.UnitTechInfo("Inf_Axeman", FactorySubType.INF02, 3),
        new RMScript.UnitTechInfo("Arc_Slinger", FactorySubType.ARC01, 1),
        new RMScript.UnitTechInfo("Arc_Archer", FactorySubType.ARC01, 2),
        new RMScript.UnitTechInfo("Arc_Crossbowman", FactorySubType.ARC01, 4),
        new RMScript.UnitTechInfo("Cav_Scout", FactorySubType.CAV01, 1),
        new RMScript.UnitTechInfo("Cav_Lancer", FactorySubType.CAV01, 3),
        new RMScript.UnitTechInfo("Cav_Knight", FactorySubType.CAV01, 4),
        new RMScript.UnitTechInfo("Cav_Raider", FactorySubType.CAV02, 2),
        new RMScript.UnitTechInfo("Sie_Ram", FactorySubType.SIE01, 3),
        new RMScript.UnitTechInfo("Sie_Catapult", FactorySubType.SIE01, 4),
        new RMScript.UnitTechInfo("Sie_Ballista", FactorySubType.PALI, 4),
        new RMScript.UnitTechInfo("Inf_Guard", FactorySubType.FORT, 3),
        new RMScript.UnitTechInfo("Inf_Warband", FactorySubType.SPC01, 2),
        new RMScript.UnitTechInfo("Cav_Chariot", FactorySubType.SPC02, 3)
    };

    // The six civs share one roster and one factory list.
    private System.Collections.Generic.List<RMScript.FactoryInfo>[] m_MILITARY_FACTORIES = new System.Collections.Generic.List<RMScript.FactoryInfo>[]{m_Factories, m_Factories, m_Factories, m_Factories, m_Factories, m_Factories};
    /// <summary>
    /// Every element refers to the same two list objects, so a change made to one civ's list shows
    /// for all six.
    /// </summary>
    private System.Collections.Generic.List<RMScript.UnitTechInfo>[] m_MILITARY_UNITS = new System.Collections.Generic.List<RMScript.UnitTechInfo>[]{m_Units, m_Units, m_Units, m_Units, m_Units, m_Units};

    /// <summary>
    /// These arrays are indexed by age - 1 for ages 1 to 4. The tower entries for ages 1 and 2 are
    /// the same.
    /// </summary>
    private int[] m_TechData_Walls = new int[]{53, 57, 58, 59};
    /// <summary>
    /// Matches m_TechData_Walls only at age 1.
    /// </summary>
    private int[] m_TechData_WallsNorse = new int[]{53, 1502, 1503, 1504};
    private int[] m_TechData_Towers = new int[]{54, 54, 268, 302};

    private string Core_GetCivUnitBySubType(int playerId, FactorySubType subType, int nMinAge, int nMaxAge)
    {
        return Core_GetCivUnitBySubTypeNoAdvisors(playerId, subType, nMinAge, nMaxAge, true);
    }

    private int UtilsCH_GetCivIndex(int playerId)
    {
        // Array.IndexOf compares strings ordinally and case-sensitively, so "greek", null or any
        // unlisted civ gives -1. The prefix lookups below then throw IndexOutOfRangeException.
        return Array.IndexOf(m_CivNameArray, GetPlayerCiv(playerId));
    }

    private bool UtilsCH_IsCivMatching(int playerId, int civIndex)
    {
        return UtilsCH_GetCivIndex(playerId) == civIndex;
    }

    private string UtilsCH_GetFortress(int playerId)
    {
        // For example, Persian has index 3, which gives "Pe_Bldg_Fortress".
        return m_CivPrefixArray[UtilsCH_GetCivIndex(playerId)] + "Bldg_Fortress";
    }

    private string UtilsCH_GetGuardtower(int playerId)
    {
        return m_CivPrefixArray[UtilsCH_GetCivIndex(playerId)] + "Bldg_GuardTower";
    }

    private int UtilsCH_GetAgeTechID(int playerId, int age)
    {
        // Age 2 maps to column 0. Age 1 maps to -1, which throws IndexOutOfRangeException.
        return m_TechData_Age[UtilsCH_GetCivIndex(playerId), age - 2];
    }

    // Ages 1 to 4; the Norse have walls of their own.
    private int UtilsCH_GetMiscTechByTypeAndAge(int playerId, MiscTechType type, int age)
    {
        if (type == MiscTechType.TechTOW)
        {
            // Tower techs are the same for every civ. An age outside 1 to 4 throws in either
            // branch.
            return m_TechData_Towers[age - 1];
        }
        if (UtilsCH_IsCivMatching(playerId, 5))
        {
            // For example, a Norse player at age 2 gets 1502 where other civs get 57.
            return m_TechData_WallsNorse[age - 1];
        }
        return m_TechData_Walls[age - 1];
    }

    // Makes the level's age tech active, after time seconds or at once.
    private void UtilsCH_UpgradeTech(int playerId, TechLevelSet set, float time, bool champion = false)
    {
        int civ = UtilsCH_GetCivIndex(playerId);
        // The counter keeps trigger names unique across calls. A time of zero or less makes the
        // trigger run immediately, and no timer condition is added.
        CreateTrigger("UtilsCH_UpgradeTech_" + m_CurrentCHTriggerIndex, true, time <= 0.0f);
        m_CurrentCHTriggerIndex++;
        if (time > 0.0f)
        {
            TriggerCondition_Timer(time);
        }

        // A Level of 0 or below adds no effect, leaving an empty trigger.
        if (set.Level == 1)
        {
            TriggerEffect_SetTechStatus(playerId, m_TechData_Start[civ], m_TechStatusActive);
        }
        else if (set.Level > 1)
        {
            // The champion table is read with the same civ row and column as the regular one.
            int[,] ageTechs = champion ? m_TechData_ChampionAge : m_TechData_Age;
            TriggerEffect_SetTechStatus(playerId, ageTechs[civ, set.Level - 2], m_TechStatusActive);
            // A -1 entry means there is no second tech. Otherwise a second effect goes into the
            // same trigger, as in the Norse test line "Timer(450) -> SetTechStatus(4, 1483, 2);
            // SetTechStatus(4, 1484, 2)".
            if (m_TechData_DummyAge[civ, set.Level - 2] != -1)
            {
                TriggerEffect_SetTechStatus(playerId, m_TechData_DummyAge[civ, set.Level - 2], m_TechStatusActive);
            }
        }
    }
}
