/*
 * Describes timed enemy waves. UnitDataSet pairs a unit type with a count, and WaveDataSet groups
 * one wave's start time, player, units and location lists. UtilsAH_ConvertAreaToTriggerString
 * prefixes an area name with "Area:", giving location strings such as the tests' Area:Player1.
 * UtilsWA_SpawnWave turns one wave into one trigger: a timer condition followed by a create and a
 * move effect for each unit group.
 */
using System;

public class UnitDataSet
{
    public string UnitType { get; }
    public int Count { get; }

    public UnitDataSet(string unitType, int count)
    {
        UnitType = unitType;
        Count = count;
    }
}

public partial class RMScript
{
    public class WaveDataSet
    {
        public int StartAt { get; }
        public int Player { get; }
        public System.Collections.Generic.List<UnitDataSet> UnitData { get; }
        public int Value4 { get; }
        public float Value5 { get; }
        public System.Collections.Generic.List<string> SpawnLocList { get; }
        public System.Collections.Generic.List<string> TargetLocList { get; }

        public WaveDataSet(int startAt, int player, System.Collections.Generic.List<UnitDataSet> unitData, int value4, float value5, System.Collections.Generic.List<string> spawnLocList, System.Collections.Generic.List<string> targetLocList)
        {
            StartAt = startAt;
            Player = player;
            UnitData = unitData;
            Value4 = value4;
            Value5 = value5;
            SpawnLocList = spawnLocList;
            TargetLocList = targetLocList;
        }
    }

    private string UtilsAH_ConvertAreaToTriggerString(string areaName)
    {
        return "Area:" + areaName;
    }

    // One timed trigger a wave: the units appear at one random spawn location and head to one
    // random target.
    private void UtilsWA_SpawnWave(int startAt, int player, System.Collections.Generic.List<UnitDataSet> unitData, System.Collections.Generic.List<string> spawnLocList, System.Collections.Generic.List<string> targetLocList)
    {
        CreateTrigger("UtilsWA_Wave_" + m_CurrentGroupIndex, true, false);
        m_CurrentGroupIndex++;
        // This attaches to the trigger just created, so it must follow CreateTrigger.
        TriggerCondition_Timer(startAt);

        // RandInt includes both bounds, so Count - 1 is the last valid index. An empty list has no
        // valid index. Both picks are made once per wave, so every group in the wave shares one
        // spawn point and one target.
        string spawnLoc = spawnLocList[RandInt(0, (spawnLocList.Count - 1))];
        string targetLoc = targetLocList[RandInt(0, (targetLocList.Count - 1))];
        foreach (UnitDataSet ud in unitData)
        {
            // Each group is created and then sent on, in list order, giving effect pairs such as
            // "CreateUnits(4, Gr_Shp_FireShip, 4, Area:Player2)" followed by its MoveUnits.
            TriggerEffect_CreateUnits(player, ud.UnitType, ud.Count, spawnLoc);
            TriggerEffect_MoveUnits(player, ud.UnitType, targetLoc);
        }
    }
}
