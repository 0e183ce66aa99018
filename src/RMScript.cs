/*
 * Sets up a scenario-based map and provides helpers for AI opponents and random unit picks. Main
 * reads scenario variables, loads the scenario, schedules thirteen timed unit waves from four
 * spawn areas toward one target area, and then runs the common setup with the repeat, elite and
 * legendary flags. Other helpers raise AI fortress and tower strength, schedule tech tiers, force
 * age techs through per-player triggers, and pick civ-specific unit type strings. Every random
 * unit pick, whether by stage, age range or factory list, ends in
 * Core_GetCivUnitBySubTypeNoAdvisors, except for one fixed Norse string. The player ids and
 * difficulty flags are set in Main before PostInitSetup logs them and passes the flags on.
 */
using System;

public partial class RMScript : RandomMap
{
    public System.Collections.Generic.Dictionary<string, RMScript.TerrainData> terrainList = new System.Collections.Generic.Dictionary<string, RMScript.TerrainData>();
    public System.Collections.Generic.Dictionary<RMScript.TerrainPickerRegionType, RMScript.AnimalCollective> animalList = new System.Collections.Generic.Dictionary<RMScript.TerrainPickerRegionType, RMScript.AnimalCollective>();
    private Class playerGroupingClass = new Class("player Grouping");
    private string m_PopupTextResourceBonus = "{61954}";
    private int m_CurrentCTTriggerIndex = 1001;
    private int m_CurrentCHTriggerIndex = 1001;
    /// <summary>
    /// Every TriggerEffect_SetTechStatus call in this file passes this value as the status.
    /// </summary>
    private int m_TechStatusActive = 2;
    private int m_TechStatusObtainable = 1;
    /// <summary>
    /// Eight IDs here, and each table below has eight rows of three, so the same row index is valid
    /// in all four arrays.
    /// </summary>
    private int[] m_TechData_Start = new int[]{74, 113, 780, 833, 1916, 1420, 1576, 2364};
    private int[,] m_TechData_Age = new int[,]{{0, 1, 2}, {110, 111, 112}, {773, 774, 775}, {830, 831, 832}, {1917, 1918, 1919}, {1483, 1418, 1419}, {1573, 1574, 1575}, {2365, 2366, 2367}};
    private int[,] m_TechData_ChampionAge = new int[,]{{0, 1498, 1179}, {110, 111, 112}, {1777, 1499, 1181}, {1757, 1500, 1180}, {1917, 1992, 1993}, {1483, 1501, 1505}, {1744, 1646, 1648}, {2365, 2467, 2468}};
    /// <summary>
    /// Every slot holds -1 except four: the three entries in row 1 and the first entry in row 5.
    /// </summary>
    private int[,] m_TechData_DummyAge = new int[,]{{-1, -1, -1}, {442, 443, 444}, {-1, -1, -1}, {-1, -1, -1}, {-1, -1, -1}, {1484, -1, -1}, {-1, -1, -1}, {-1, -1, -1}};
    private int _gtCurrentTrackingIndex = 1001;
    private readonly int _gtLevelsPerTier = 5;
    private readonly int _gtMaxPlayerLevel = 40;
    /// <summary>
    /// These three tables each have five entries, so an index from 0 to 4 is valid in all of them.
    /// </summary>
    private readonly float[] _gtNuggetHp = new float[]{150f, 180f, 225f, 450f, 700f};
    private readonly float[] _gtNuggetMeleeDps = new float[]{0.18f, 0.18f, 0.27f, 0.55f, 0.7f};
    private readonly float[] _gtNuggetRangedDps = new float[]{0.15f, 0.15f, 0.27f, 0.55f, 0.7f};
    private readonly string _gtPlayerTier = "GT_PlayerTier";
    private readonly int _gtStartingPlayerLevel = 20;
    private int m_CurrentCampIndex = 1001;
    private int m_CurrentGroupIndex = 1001;
    private int m_CurrentForceCompleteIndex = 1;
    private int m_CurrentObjectIndex = 1;
    private int m_CurrentAreaIndex = 1;
    private int m_MaxPopAllowed = 180;

    /// <summary>
    /// Strengthens every AI player on team nTeam. The fortress boost always applies. The guard
    /// tower and ranged boosts apply only on legendary. Walls and towers are then raised, and with
    /// upgradeTech the four tech tiers are scheduled at fixed times.
    /// </summary>
    private void AddSpecialEnemyBoosts(bool bIsElite, bool bIsLegendary, int nTeam, bool upgradeTech)
    {
        // Starts at 1, so player 0 is never boosted. The team and human checks then limit the
        // boosts to AI players on nTeam.
        for (int x = 1; x < cNumberPlayers; x++)
        {
            if (GetPlayerTeam(x) == nTeam && !IsPlayerHuman(x))
            {
                // Runs for every matching AI, whatever the elite and legendary flags say. It
                // passes 15000 and 0 for the fortress.
                UtilsCT_ModifyUnitHealth(x, UtilsCH_GetFortress(x), 15000.0f, 0.0f);
                
                if (bIsLegendary)
                {
                    UtilsCT_ModifyUnitRangedDPS(x, UtilsCH_GetFortress(x), 0.0f, 0.5f, 0.5f, 0.5f);
                }

                // Legendary alone also touches the guard tower, giving it both a health change and
                // a ranged change.
                if (bIsLegendary)
                {
                    UtilsCT_ModifyUnitHealth(x, UtilsCH_GetGuardtower(x), 5000.0f, 0.0f);
                    UtilsCT_ModifyUnitRangedDPS(x, UtilsCH_GetGuardtower(x), 0.0f, 0.5f, 0.5f, 0.5f);
                }

                // The scenario variable takes priority. When it is set, the age-S path runs and
                // the elite/legendary branch below is skipped, even on legendary.
                if (VariableGet("SetWallsAndTowersToAgeS", false))
                {
                    SetWallsAndTowersToAgeS(x);
                }
                else if (bIsElite || bIsLegendary)
                {
                    // The player id is part of the trigger name, so each AI player gets its own
                    // trigger. The tech effects below are issued right after it is created.
                    CreateTrigger("p" + x + "setWallsAndTowersToAge4", true, true);

                    // Covers ages 1 through 4 for both the wall and the tower tech, which gives
                    // eight SetTechStatus calls per player.
                    for (int i = 1; i <= 4; i++)
                    {
                        TriggerEffect_SetTechStatus(x, UtilsCH_GetMiscTechByTypeAndAge(x, MiscTechType.TechWAL, i), m_TechStatusActive);
                        TriggerEffect_SetTechStatus(x, UtilsCH_GetMiscTechByTypeAndAge(x, MiscTechType.TechTOW, i), m_TechStatusActive);
                    }
                }

                if (upgradeTech)
                {
                    // These are the standard times. Legendary halves each one: 480 to 240, 900 to
                    // 450, 1200 to 600 and 1800 to 900.
                    float t1 = 480.0f;
                    float t2 = 900.0f;
                    float t3 = 1200.0f;
                    float t4 = 1800.0f;

                    if (bIsLegendary)
                    {
                        t1 = 240.0f;
                        t2 = 450.0f;
                        t3 = 600.0f;
                        t4 = 900.0f;
                    }

                    // Each age tier is scheduled on its own with its own time, so on legendary
                    // tier 3 is requested at 600 instead of 1200.
                    UtilsCH_UpgradeTech(x, new TechLevelSet(1), t1, true);
                    UtilsCH_UpgradeTech(x, new TechLevelSet(2), t2, true);
                    UtilsCH_UpgradeTech(x, new TechLevelSet(3), t3, true);
                    UtilsCH_UpgradeTech(x, new TechLevelSet(4), t4, true);
                }
            }
        }
    }

    /// <summary>
    /// Creates a per-player trigger and sets a fixed set of wall and tower techs to active. The set
    /// differs only by civ.
    /// </summary>
    private void SetWallsAndTowersToAgeS(int playerId)
    {
        CreateTrigger("p" + playerId + "setWallsAndTowersToAgeS", true, true);
        // These three techs are set for every civ. Only the next three depend on the civ check,
        // and 302 is set in both branches.
        TriggerEffect_SetTechStatus(playerId, 53, m_TechStatusActive);
        TriggerEffect_SetTechStatus(playerId, 54, m_TechStatusActive);
        TriggerEffect_SetTechStatus(playerId, 268, m_TechStatusActive);

        if (UtilsCH_IsCivMatching(playerId, 5)) // Norse
        {
            TriggerEffect_SetTechStatus(playerId, 1502, m_TechStatusActive);
            TriggerEffect_SetTechStatus(playerId, 1503, m_TechStatusActive);
            TriggerEffect_SetTechStatus(playerId, 1504, m_TechStatusActive);
            TriggerEffect_SetTechStatus(playerId, 302, m_TechStatusActive);
        }
        else
        {
            TriggerEffect_SetTechStatus(playerId, 57, m_TechStatusActive);
            TriggerEffect_SetTechStatus(playerId, 58, m_TechStatusActive);
            TriggerEffect_SetTechStatus(playerId, 59, m_TechStatusActive);
            TriggerEffect_SetTechStatus(playerId, 302, m_TechStatusActive);
        }
    }

    /// <summary>
    /// Optionally schedules the tech tier for the target age at time 0. It then creates a
    /// per-player trigger and activates the age techs from 2 up to the target age.
    /// </summary>
    private void ForcePlayerAgeUp(int playerId, int age, bool upgradeTech)
    {
        if (upgradeTech)
        {
            // This runs before the age check, so UtilsCH_UpgradeTech is still called with time 0
            // even when age is 0 or negative.
            UtilsCH_UpgradeTech(playerId, new TechLevelSet(age), 0);
        }

        if (age < 1)
        {
            return;
        }

        // The trigger name carries both age and player. For age 1 the trigger is still created,
        // but the loop below runs no steps.
        CreateTrigger("UtilsSelmevo_Force_Age_" + age + "_P" + playerId, true, true, false, 4, false, false);

        // For example, age 4 for a player whose civ matches neither check activates the age techs
        // for 2, 3 and 4. Each ID comes from UtilsCH_GetAgeTechID for that player.
        for (int i = 2; i <= age; i++)
        {
            // A civ-2 player breaks on the first step, so that player gets the trigger but no age
            // techs. A civ-5 player is cut off only when the target age is exactly 2, so age 3
            // still activates ages 2 and 3.
            if (UtilsCH_IsCivMatching(playerId, 2) || (age == 2 && UtilsCH_IsCivMatching(playerId, 5)))
            {
                break;  // skip age upgrades that don't exist for civ   
            }

            TriggerEffect_SetTechStatus(playerId, UtilsCH_GetAgeTechID(playerId, i), m_TechStatusActive);
        }
    }

    /// <summary>
    /// Picks a random non-advisor unit of the player's civ whose MinAge lies in [nMinAge, nMaxAge]
    /// and whose subtype matches the factory slot. The range is clamped first: min below 1 becomes
    /// 1, min above max becomes max. Returns "INVALID" when the civ tables have no entry.
    /// bAllowAdvisors lets advisors in too, for Core_GetCivUnitBySubType.
    /// </summary>
    private string Core_GetCivUnitBySubTypeNoAdvisors(int playerId, FactorySubType subType, int nMinAge, int nMaxAge, bool bAllowAdvisors = false)
    {
        // With nMaxAge below 1, the second clamp undoes the first. For example, (0, 0) becomes (1,
        // 0) and then (0, 0).
        if (nMinAge < 1)
        {
            Info("UtilsCH Core_GetCivUnitBySubType: Invalid nMinAge... Forcing to Value 1");
            nMinAge = 1;
        }
        if (nMinAge > nMaxAge)
        {
            Info("UtilsCH Core_GetCivUnitBySubType: Invalid nMinAge... Forcing to Value nMaxAge");
            nMinAge = nMaxAge;
        }

        string civ = GetPlayerCiv(playerId);
        // Matches the civ name by its last occurrence. An unknown civ falls back to row 0 and gets
        // that row's tables and prefix.
        int civIndex = Array.LastIndexOf(m_CivNameArray, civ);
        if (civIndex < 0)
        {
            Info("UtilsCH Core_GetCivUnitBySubType: Invalid CivArrayIndex... Forcing to Value 0");
            civIndex = 0;
        }

        string _rtnUnitType = "INVALID";

        // Both null checks come before any indexing, so a civ with a missing table returns
        // "INVALID" at once, without trying the fallbacks below.
        if (m_MILITARY_UNITS[civIndex] == null)
        {
            Info("UtilsCH Core_GetCivUnitBySubType: m_MILITARY_UNITS has no valid entry for CivArrayIndex[" + civIndex + "]");
            return _rtnUnitType;
        }
        if (m_MILITARY_FACTORIES[civIndex] == null)
        {
            Info("UtilsCH Core_GetCivUnitBySubType: m_MILITARY_FACTORIES has no valid entry for CivArrayIndex[" + civIndex + "]");
            return _rtnUnitType;
        }

        System.Collections.Generic.List<string> possUnitTypes = new System.Collections.Generic.List<string>();
        // subType only chooses the factory slot by its integer value. Units are then matched
        // against that factory's UnitProductionType, not against subType itself.
        FactorySubType unitSubType = m_MILITARY_FACTORIES[civIndex][((int)subType)].UnitProductionType;

        foreach (RMScript.UnitTechInfo ut in m_MILITARY_UNITS[civIndex])
        {
            // A unit qualifies by its MinAge alone. A unit with MinAge 2 is a candidate for the
            // range (1, 3) but not for (3, 4).
            if (ut.SubType == unitSubType && (bAllowAdvisors || !ut.IsAdvisor) && ut.MinAge >= nMinAge && ut.MinAge <= nMaxAge)
            {
                // The civ prefix is prepended here, so the result is the full unit type string.
                possUnitTypes.Add(m_CivPrefixArray[civIndex] + ut.UnitType);
            }
        }

        int numPossUnits = possUnitTypes.Count;
        if (numPossUnits > 0)
        {
            // The pick is uniform over the matches, using an index from 0 to Count - 1.
            _rtnUnitType = possUnitTypes[RandInt(0, (numPossUnits - 1))];
        }
        else if (nMinAge == nMaxAge && nMinAge > 1)
        {
            // A single-age request with no match steps down one age through
            // Core_GetCivUnitBySubType. For example, (3, 3) retries (2, 2), which can step down
            // again to (1, 1).
            _rtnUnitType = Core_GetCivUnitBySubType(playerId, subType, (nMinAge - 1), (nMinAge - 1));
        }
        else if (nMinAge != 1 || nMaxAge != 4)
        {
            // Any other empty range except the full 1 to 4, such as (2, 3) or (1, 1), retries the
            // whole range 1 to 4. An empty (1, 4) ends here and stays "INVALID".
            _rtnUnitType = Core_GetCivUnitBySubType(playerId, subType, 1, 4);
        }

        // This logs every call, including each retry made through the fallbacks above.
        Info("UtilsCH Core_GetCivUnitBySubType: CIV[" + civ + "]SubType[" + unitSubType + "] UnitType[" + _rtnUnitType + "]");
        return _rtnUnitType;
    }

    /// <summary>
    /// Makes one random pick per RandomInfo, each with that entry's own age range and factory, and
    /// then chooses one of those results. Listing a factory twice doubles its share. A civ-table
    /// miss adds "INVALID" as a candidate, and that value can be returned.
    /// </summary>
    public string GetRandomUnit(int playerId, System.Collections.Generic.List<RandomInfo> randomList)
    {
        // An empty list throws here, before RandInt could be given an upper bound of -1.
        if (randomList.Count<1)
        {
            throw new Exception("Invalid randomList");
        }

        System.Collections.Generic.List<string> possUnitTypes = new System.Collections.Generic.List<string>();
        foreach (RandomInfo randInfo in randomList) {
            possUnitTypes.Add(Core_GetCivUnitBySubTypeNoAdvisors(playerId, randInfo.ThisFactory, randInfo.MinAge, randInfo.MaxAge));
        }
        return possUnitTypes[RandInt(0, (possUnitTypes.Count - 1))];
    }

    /// <summary>
    /// Works like the RandomInfo overload, but every factory in the list shares one age range.
    /// Repeated factories again weight the final choice.
    /// </summary>
    public string GetRandomUnit(int playerId, int minAge, int maxAge, System.Collections.Generic.List<FactorySubType> factorySubTypes)
    {
        if (factorySubTypes.Count<1)
        {
            throw new Exception("Invalid factorySubTypes");
        }

        System.Collections.Generic.List<string> possUnitTypes = new System.Collections.Generic.List<string>();
        foreach (FactorySubType ft in factorySubTypes) {
            possUnitTypes.Add(Core_GetCivUnitBySubTypeNoAdvisors(playerId, ft, minAge, maxAge));
        }
        return possUnitTypes[RandInt(0, (possUnitTypes.Count - 1))];
    }
    
    /// <summary>
    /// Builds a pool from the archer, cavalry and infantry slots, adds civ extras and optional
    /// siege, and then defers to the factory-list overload with the same age range.
    /// </summary>
    public string GetRandomUnit(int playerId, int minAge, int maxAge, bool alsoSiege)
    {
        System.Collections.Generic.List<FactorySubType> possTypes = new System.Collections.Generic.List<FactorySubType>{FactorySubType.ARC01, FactorySubType.CAV01, FactorySubType.INF01};
        switch (GetPlayerCiv(playerId))
        {
            case "Egyptian":
                // The Egyptian extra slot, and the Persian one below, appear only when minAge is 3
                // or more. A 2-to-4 request does not get them.
                if (minAge >= 3)
                {
                    possTypes.Add(FactorySubType.FORT);
                }
                break;
            case "Persian":
                if (minAge >= 3)
                {
                    possTypes.Add(FactorySubType.INF02);
                }
                break;
            default:
                break;
        }

        if (alsoSiege) {
            // Siege is added only when minAge is exactly 3 or 4. Any other minAge adds nothing,
            // even with alsoSiege set.
            switch (minAge) {
                case 3:
                    possTypes.Add(FactorySubType.SIE01);
                    break;
                case 4:
                    possTypes.Add(FactorySubType.PALI);
                    break;
            }
        }
        
        return GetRandomUnit(playerId, minAge, maxAge, possTypes);
    }

    /// <summary>
    /// Chooses the civ's stage table by an exact match on the civ name. A civ not listed here
    /// throws.
    /// </summary>
    public string GetRandomUnit(int playerId, EnumGameOfUnit stage, bool autoBuildings)
    {
        switch ( GetPlayerCiv(playerId) ) {
            case "Greek":
                return GreekRandomUnit(playerId, stage, autoBuildings);
            case "Egyptian":
                return EgyptianRandomUnit(playerId, stage, autoBuildings);
            case "Celtic":
                return CelticsRandomUnit(playerId, stage, autoBuildings);
            case "Persian":
                return PersianRandomUnit(playerId, stage, autoBuildings);
            case "Babylonian":
                return BabylonianRandomUnit(playerId, stage, autoBuildings);
            case "Norse":
                return NorseRandomUnit(playerId, stage, autoBuildings);
            default:
                throw new Exception("Civ Not Supported");
        }
    }

    /// <summary>
    /// Calls the main stage overload with autoBuildings set to false.
    /// </summary>
    public string GetRandomUnit(int playerId, EnumGameOfUnit stage )
    {
        return GetRandomUnit(playerId, stage, false);
    }

    /// <summary>
    /// Greek stage tables. Each case returns a unit string from one of the GetRandomUnit overloads.
    /// </summary>
    private string GreekRandomUnit(int playerId, EnumGameOfUnit stage, bool autoBuildings)
    {
        switch (stage) {
            case EnumGameOfUnit.Early:
                // INF01 fills two of the four slots here, so infantry takes half of the final
                // choice.
                return GetRandomUnit(playerId, 1, 2, new System.Collections.Generic.List<FactorySubType>{FactorySubType.INF01, FactorySubType.INF01, FactorySubType.ARC01, FactorySubType.CAV01});
            case EnumGameOfUnit.Mid:
                // Per-entry ranges keep age-2 and age-3 infantry in separate slots, so each age
                // gets an equal share.
                return GetRandomUnit(playerId, new System.Collections.Generic.List<RandomInfo> {
                    new RandomInfo{MinAge=2, MaxAge=2, ThisFactory=FactorySubType.INF01},
                    new RandomInfo{MinAge=3, MaxAge=3, ThisFactory=FactorySubType.INF01},
                    new RandomInfo{MinAge=2, MaxAge=3, ThisFactory=FactorySubType.ARC01},
                    new RandomInfo{MinAge=3, MaxAge=3, ThisFactory=FactorySubType.CAV01}
                });

            case EnumGameOfUnit.Late:
                // With autoBuildings, the upper end of RandInt(1, 2) sends the pick to
                // GetRandomSiege, and otherwise it goes to age-4 cavalry or archers.
                if (autoBuildings){
                    if (RandInt(1, 2) == 2) {
                return GetRandomSiege(playerId);
                    }
                     return GetRandomUnit(playerId, 4, 4, new System.Collections.Generic.List<FactorySubType> {FactorySubType.CAV01, FactorySubType.ARC01});             
                }
                
                // Without autoBuildings, siege stays in the pool as one of three equal factory
                // slots.
                return GetRandomUnit(playerId, 4, 4, new System.Collections.Generic.List<FactorySubType> {FactorySubType.SIE01, FactorySubType.CAV01, FactorySubType.ARC01});
        }

        // This is reached only for a stage value outside the three cases above.
        throw new Exception("No stage found");
    }

    private string EgyptianRandomUnit(int playerId, EnumGameOfUnit stage, bool autoBuildings)
    {
        switch (stage) {
            case EnumGameOfUnit.Early:
                return GetRandomUnit(playerId, 1, 2, new System.Collections.Generic.List<FactorySubType>{FactorySubType.INF01, FactorySubType.INF01, FactorySubType.ARC01, FactorySubType.CAV01});
            case EnumGameOfUnit.Mid:
                // CAV01 fills three of the five slots, so cavalry makes up most of the mid-stage
                // picks.
                return GetRandomUnit(playerId, 3, 3, new System.Collections.Generic.List<FactorySubType> {FactorySubType.CAV01, FactorySubType.CAV01, FactorySubType.CAV01, FactorySubType.FORT, FactorySubType.SPC02});

            case EnumGameOfUnit.Late:
                if (autoBuildings){
                    if (RandInt(1, 2) == 2) {
                        return GetRandomSiege(playerId);
                    }
                    // The two fort entries, at ages 3 and 4, split this pick evenly between those
                    // ages.
                    return GetRandomUnit(playerId, new System.Collections.Generic.List<RandomInfo> {
                        new RandomInfo{MinAge=3, MaxAge=3, ThisFactory=FactorySubType.FORT},
                        new RandomInfo{MinAge=4, MaxAge=4, ThisFactory=FactorySubType.FORT}
                    });                
                }
                
                return GetRandomUnit(playerId, new System.Collections.Generic.List<RandomInfo> {
                    new RandomInfo{MinAge=3, MaxAge=3, ThisFactory=FactorySubType.FORT},
                    new RandomInfo{MinAge=4, MaxAge=4, ThisFactory=FactorySubType.FORT},
                    new RandomInfo{MinAge=4, MaxAge=4, ThisFactory=FactorySubType.SIE01}
                });
        }

        throw new Exception("No Stage Found");
    }

    private string CelticsRandomUnit(int playerId, EnumGameOfUnit stage, bool autoBuildings)
    {
        switch (stage) {
            case EnumGameOfUnit.Early:
                return GetRandomUnit(playerId, 1, 2, new System.Collections.Generic.List<FactorySubType>{FactorySubType.INF01, FactorySubType.INF01, FactorySubType.ARC01, FactorySubType.SPC01});
            case EnumGameOfUnit.Mid:
                return GetRandomUnit(playerId, 2, 3, new System.Collections.Generic.List<FactorySubType> {
                    FactorySubType.INF01, FactorySubType.INF01, FactorySubType.INF01, FactorySubType.ARC01, FactorySubType.ARC01, FactorySubType.SPC01, FactorySubType.CAV01
                });

            case EnumGameOfUnit.Late:
                // Because of short-circuit evaluation, the RandInt roll happens only when
                // autoBuildings is true.
                if (autoBuildings && RandInt(1, 3) == 3) {
                    return GetRandomSiege(playerId);
                }
                return GetRandomUnit(playerId, 3, 4, new System.Collections.Generic.List<FactorySubType> {FactorySubType.INF01, FactorySubType.CAV01});
        }

        throw new Exception("No Stage Found");
    }
    
    private string PersianRandomUnit(int playerId, EnumGameOfUnit stage, bool autoBuildings)
    {
        switch (stage) {
            case EnumGameOfUnit.Early:
                return GetRandomUnit(playerId, 1, 2, new System.Collections.Generic.List<FactorySubType>{FactorySubType.INF01, FactorySubType.ARC01, FactorySubType.CAV01});
            case EnumGameOfUnit.Mid:
                return GetRandomUnit(playerId, new System.Collections.Generic.List<RandomInfo> {
                    new RandomInfo{MinAge=1, MaxAge=1, ThisFactory=FactorySubType.INF01},
                    new RandomInfo{MinAge=3, MaxAge=3, ThisFactory=FactorySubType.INF02},
                    new RandomInfo{MinAge=3, MaxAge=3, ThisFactory=FactorySubType.ARC01},
                    new RandomInfo{MinAge=2, MaxAge=3, ThisFactory=FactorySubType.CAV01}
                });

            case EnumGameOfUnit.Late: {
                if (autoBuildings && RandInt(1, 3) == 3) {
                    // The Persian siege draw uses SIE01 alone at ages 3 and 4 rather than
                    // GetRandomSiege, so PALI never appears here.
                    return GetRandomUnit(playerId, new System.Collections.Generic.List<RandomInfo> {
                        new RandomInfo{MinAge=3, MaxAge=3, ThisFactory=FactorySubType.SIE01},
                        new RandomInfo{MinAge=4, MaxAge=4, ThisFactory=FactorySubType.SIE01}
                    });
                }
                else
                {
                    // Without the siege roll, the age-4 pool is split evenly between the cavalry
                    // slot and the siege slot.
                    return GetRandomUnit(playerId, 4, 4, new System.Collections.Generic.List<FactorySubType> {FactorySubType.CAV01, FactorySubType.SIE01});
                }
            }
        }

        throw new Exception("No Stage Found");
    }

    private string BabylonianRandomUnit(int playerId, EnumGameOfUnit stage, bool autoBuildings)
    {
        switch (stage) {
            case EnumGameOfUnit.Early:
                return GetRandomUnit(playerId, 1, 2, new System.Collections.Generic.List<FactorySubType>{FactorySubType.INF01, FactorySubType.ARC01, FactorySubType.CAV01});
            case EnumGameOfUnit.Mid:
                return GetRandomUnit(playerId, 2, 3, new System.Collections.Generic.List<FactorySubType> {FactorySubType.ARC01, FactorySubType.CAV01});

            case EnumGameOfUnit.Late:
                if (autoBuildings && RandInt(1, 3) == 3) {
                    return GetRandomSiege(playerId);
                }
                return GetRandomUnit(playerId, 4, 4, new System.Collections.Generic.List<FactorySubType> {FactorySubType.INF01, FactorySubType.CAV01});
        }

        throw new Exception("No Stage Found");
    }
    
    private string NorseRandomUnit(int playerId, EnumGameOfUnit stage, bool autoBuildings)
    {
        switch (stage) {
            case EnumGameOfUnit.Early:
                // INF01 fills three of the six slots in this early pool.
                return GetRandomUnit(playerId, 1, 2, new System.Collections.Generic.List<FactorySubType>{
                    FactorySubType.INF01, FactorySubType.INF01, FactorySubType.INF01, FactorySubType.ARC01, FactorySubType.CAV01, FactorySubType.CAV02});
            case EnumGameOfUnit.Mid:
                return GetRandomUnit(playerId, 2, 3, new System.Collections.Generic.List<FactorySubType> {FactorySubType.INF01, FactorySubType.INF01, FactorySubType.INF01, FactorySubType.ARC01, FactorySubType.CAV01});

            case EnumGameOfUnit.Late: {
                // The second roll runs when autoBuildings is false or when the first roll misses,
                // so the fixed string below can come up either way.
                if (autoBuildings && RandInt(1, 4) == 4) {
                    return GetRandomSiege(playerId);
                }
                else if (RandInt(1, 3) == 3) {
                    // This fixed unit string skips the civ tables and the civ prefix.
                    return "No_Inf_Berserker";
                }
                return GetRandomUnit(playerId, 4, 4, new System.Collections.Generic.List<FactorySubType> {FactorySubType.INF01});
            }
        }

        throw new Exception("No Stage Found");
    }

    /// <summary>
    /// Draws from the SIE01 and PALI slots over ages 3 to 4, with each slot getting its own pick.
    /// </summary>
    private string GetRandomSiege(int playerId) {
        return GetRandomUnit(playerId, 3, 4, new System.Collections.Generic.List<FactorySubType>{FactorySubType.SIE01, FactorySubType.PALI});
    }

    /// <summary>
    /// The order matters here. PreInit comes first, then the scenario variables are read, terrain
    /// is grabbed before the scenario loads, and objects are placed and Init runs after loading.
    /// </summary>
    public override void Main()
    {
        UtilsGT_PreInit();
        SetStatusText("", 0.01f);

        // The key names must match the scenario variables exactly. The elite key has a "b" prefix
        // that the other two keys lack.
        _bIsLegendary = VariableGet("IsLEGENDARY", false);
        _bIsRepeat = VariableGet("IsREPEAT", false);
        _bIsElite = VariableGet("bIsELITE", false);

        string _scenarioFile = VariableGet("scenarioFile", "");
        // An empty scenarioFile leaves the failure status shown and skips all later setup,
        // including waves and PostInitSetup.
        if (string.IsNullOrEmpty(_scenarioFile))
        {
            SetStatusText("Failed to load. Invalid scenarioFile.", 1.0f);
            return;
        }

        // Start by "grabbing" our terrain
        //   This is how we define the general look and feel for our map
        GetTerrain("Greek Inland");

        // The scenario is loaded only after the terrain has been grabbed on the line above.
        InitializeFromScenario(_scenarioFile);
        SetSkipBeautify(true);

        // Places the objects of the "questTargets" class, passing 5.0f.
        PlaceExternalObjects(new Class("questTargets"), 5.0f);

        UtilsGT_Init();

        // -1 acts as the "not set" value, and in that case player 1 becomes the main player.
        _mainPlayerId = VariableGet("MainPlayerID", -1);
        if (_mainPlayerId == -1)
        {
            Info("No MainPlayerID specified, defaulting to 1");
            _mainPlayerId = 1;
        }

        _coopPlayerId = VariableGet("CoopPlayerID", -1);
        // Co-op needs both a CoopPlayerID and a human in that slot. An ID that names an AI player
        // leaves co-op off.
        _isMapCoop = _coopPlayerId != -1 && IsPlayerHuman(_coopPlayerId);

        // ------------------------------------------------------------------------
        // MAIN FUNCTIONS
        // ------------------------------------------------------------------------
        SetupWaves();
            

        // This runs after the player ids and flags are set, because it logs them and passes the
        // flags to CommonMapSetup.
        PostInitSetup();
        // ==========================================================================
        SetStatusText("Done.", 1.0f);
    }

   

    /// <summary>
    /// Schedules thirteen waves for player 4, each spawning from the four player areas and heading
    /// to Quest_Area_C, with start times rising from 120 to 840.
    /// </summary>
    public void SetupWaves() {
        System.Collections.Generic.List<WaveDataSet> waveDataSets = new System.Collections.Generic.List<WaveDataSet>();
        System.Collections.Generic.List<UnitDataSet> unitDataSets = new System.Collections.Generic.List<UnitDataSet>();
        System.Collections.Generic.List<string> spawnLocList = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> targetLocList = new System.Collections.Generic.List<string>();

        // Area names are converted to trigger strings once. Every wave below shares these same two
        // list instances.
        spawnLocList.Add( UtilsAH_ConvertAreaToTriggerString("Player1") );
        spawnLocList.Add( UtilsAH_ConvertAreaToTriggerString("Player2") );
        spawnLocList.Add( UtilsAH_ConvertAreaToTriggerString("Player3") );
        spawnLocList.Add( UtilsAH_ConvertAreaToTriggerString("Player4") );
        targetLocList.Add( UtilsAH_ConvertAreaToTriggerString("Quest_Area_C") );

        // Each WaveDataSet here takes the start time first and player 4 second. The loop below
        // forwards StartAt, Player, UnitData and the two location lists.
        waveDataSets.Add(new WaveDataSet(120, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_CatTrireme", 1)}, 1, 0.0f, spawnLocList, targetLocList));
        waveDataSets.Add(new WaveDataSet(160, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_CatTrireme", 2)}, 1, 0.0f, spawnLocList, targetLocList));
        waveDataSets.Add(new WaveDataSet(190, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_CatTrireme", 2)}, 1, 0.0f, spawnLocList, targetLocList));
        waveDataSets.Add(new WaveDataSet(240, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_FireShip", 2)}, 1, 0.0f, spawnLocList, targetLocList));
        waveDataSets.Add(new WaveDataSet(280, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_FireShip", 5)}, 1, 0.0f, spawnLocList, targetLocList));
        waveDataSets.Add(new WaveDataSet(340, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_FireShip", 5)}, 1, 0.0f, spawnLocList, targetLocList));
        waveDataSets.Add(new WaveDataSet(380, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_Trireme", 5)}, 1, 0.0f, spawnLocList, targetLocList));
        // Mixed waves count all their unit sets. This one spawns 4 + 2 + 3 = 9 units.
        waveDataSets.Add(new WaveDataSet(420, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_FireShip", 4), new UnitDataSet("Gr_Shp_Trireme", 2), new UnitDataSet("Gr_Shp_CatTrireme", 3)}, 1, 0.0f, spawnLocList, targetLocList));
        // This wave spawns 12 fire ships at 480, the same time the standard age-1 tech upgrade is
        // scheduled in AddSpecialEnemyBoosts.
        waveDataSets.Add(new WaveDataSet(480, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_FireShip", 12)}, 1, 0.0f, spawnLocList, targetLocList));
        // Wave sizes keep growing: 11 units here, 17 at 720, and 21 at both 790 and 840 (12 + 5 +
        // 4).
        waveDataSets.Add(new WaveDataSet(580, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_FireShip", 6), new UnitDataSet("Gr_Shp_Trireme", 2), new UnitDataSet("Gr_Shp_CatTrireme", 3)}, 1, 0.0f, spawnLocList, targetLocList));
        waveDataSets.Add(new WaveDataSet(720, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_FireShip", 8), new UnitDataSet("Gr_Shp_Trireme", 5), new UnitDataSet("Gr_Shp_CatTrireme", 4)}, 1, 0.0f, spawnLocList, targetLocList));
        waveDataSets.Add(new WaveDataSet(790, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_FireShip", 12), new UnitDataSet("Gr_Shp_Trireme", 5), new UnitDataSet("Gr_Shp_CatTrireme", 4)}, 1, 0.0f, spawnLocList, targetLocList));
        waveDataSets.Add(new WaveDataSet(840, 4, new System.Collections.Generic.List<UnitDataSet>{new UnitDataSet("Gr_Shp_FireShip", 12), new UnitDataSet("Gr_Shp_Trireme", 5), new UnitDataSet("Gr_Shp_CatTrireme", 4)}, 1, 0.0f, spawnLocList, targetLocList));

        // Waves are handed to UtilsWA_SpawnWave in list order, one call per wave.
        foreach (RMScript.WaveDataSet waveData in waveDataSets) {
            UtilsWA_SpawnWave(waveData.StartAt, waveData.Player, waveData.UnitData, waveData.SpawnLocList, waveData.TargetLocList);
        }
    }

    // PostInitSetup : This is where you'll place any additional setup
    private void PostInitSetup()
    {
        // The co-op log line adds CoopPlayerID. Otherwise both lines report the same settings.
        if (_isMapCoop)
        {
            Info(
                "MAP SETTINGS: bIsREPEAT:[" +
                _bIsRepeat +
                "], bIsELITE:[" +
                _bIsElite +
                "], bIsLEGENDARY:[" +
                _bIsLegendary +
                "], region:[" +
                region +
                "], MainPlayerID:[" +
                _mainPlayerId +
                "], CoopPlayerID:[" +
                _coopPlayerId +
                "]"
            );
        }
        else
        {
            Info(
                "MAP SETTINGS: bIsREPEAT:[" +
                _bIsRepeat +
                "], bIsELITE:[" +
                _bIsElite +
                "], bIsLEGENDARY:[" +
                _bIsLegendary +
                "], region:[" +
                region +
                "], MainPlayerID:[" +
                _mainPlayerId +
                "]"
            );
        }

        // Runs last, with the three flags read at the start of Main.
        CommonMapSetup(_bIsRepeat, _bIsElite, _bIsLegendary);
    }
}
