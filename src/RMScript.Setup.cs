/*
 * Sets up player-level tiers and the elite or legendary boosts. UtilsGT_PreInit turns the
 * PlayerLevel map variable into a tier and stores it as a map variable. UtilsGT_Init reads that
 * tier back and adds immediate triggers that change player 0's Nugget_Guardian hitpoints and
 * ranged attack from per-tier tables, so it must run after PreInit or it gets tier 0.
 * CommonMapSetup makes one AddSpecialEnemyBoosts call for each team other than the main player's.
 */
using System;

public partial class RMScript
{
    private bool _bIsLegendary;
    private bool _bIsRepeat;
    private bool _bIsElite;
    private int _mainPlayerId;
    private int _coopPlayerId;
    private bool _isMapCoop;

    public class TerrainData
    {
    }

    public enum TerrainPickerRegionType
    {
    }

    public class AnimalCollective
    {
    }

    // Player tier 0 to 4: one tier for each _gtLevelsPerTier levels above the starting level.
    private void UtilsGT_PreInit()
    {
        // If PlayerLevel is missing, the starting level is used. The clamp keeps the tier inside
        // the per-tier tables; in the tests, level 10 gives tier 0 and level 99 gives tier 4.
        int playerLevel = Math.Clamp(VariableGet("PlayerLevel", _gtStartingPlayerLevel), _gtStartingPlayerLevel, _gtMaxPlayerLevel);
        int tier = (playerLevel - _gtStartingPlayerLevel) / _gtLevelsPerTier;
        Info("UtilsGT PreInit: PlayerLevel[" + playerLevel + "] Tier[" + tier + "]");
        VariableSet(_gtPlayerTier, tier);
    }

    private void UtilsGT_Init()
    {
        // Gives tier 0 when no tier has been stored yet.
        int tier = VariableGet(_gtPlayerTier, 0);
        UtilsCT_ModifyUnitHealth(0, "Nugget_Guardian", _gtNuggetHp[tier], 0.0f);
        // All three ranged fields get the same amount, each with a percent of 0.
        UtilsCT_ModifyUnitRangedDPS(0, "Nugget_Guardian", _gtNuggetRangedDps[tier], 0.0f, 0.0f, 0.0f);
    }

    private void CommonMapSetup(bool bIsRepeat, bool bIsElite, bool bIsLegendary)
    {
        if (!bIsElite && !bIsLegendary)
        {
            return;
        }

        // Starting the list with the main player's team keeps that team from being boosted.
        // Players from 1 up are then scanned, and each other team is boosted once, when its first
        // player is reached. With the example's players (1 and 2 on team 1, 3 and 4 on team 2),
        // only x = 3 makes a call.
        System.Collections.Generic.List<int> teamsSeen = new System.Collections.Generic.List<int>{GetPlayerTeam(_mainPlayerId)};
        for (int x = 1; x < cNumberPlayers; x++)
        {
            int team = GetPlayerTeam(x);
            if (!teamsSeen.Contains(team))
            {
                teamsSeen.Add(team);
                AddSpecialEnemyBoosts(bIsElite, bIsLegendary, team, true);
            }
        }
    }
}
