/*
 * Runs RMScript against the stub host, which records each trigger's conditions and effects as
 * text, and asserts on those strings. Host adds the example's four players; Run adds a default
 * scenario file and calls Main. The Random is seeded, so the draws repeat from run to run. Draws
 * gathers 60 picks into a set to check which units can come out. The tests cover scenario loading,
 * tier clamping, the wave schedule, elite and legendary boosts per enemy team, wall and tower tech
 * order, and random unit choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class RMScriptTests
{
    // The players the host example adds, and map variables given as name=value.
    private static RMScript Host(params string[] variables)
    {
        RMScript map = new RMScript();
        // A fixed seed makes the results of RandInt repeat from run to run.
        map.Random = new Random(7);
        map.AddPlayer("Greek", 1, true);
        map.AddPlayer("Greek", 1, true);
        map.AddPlayer("Persian", 2, false);
        map.AddPlayer("Norse", 2, false);
        foreach (string variable in variables)
        {
            string[] pair = variable.Split('=', 2);
            // Values stay strings. VariableGet later converts them with Convert.ChangeType, so
            // "33" reads as 33 and "true" as true.
            map.VariableSet(pair[0], pair[1]);
        }
        return map;
    }

    private static RMScript Run(params string[] variables)
    {
        // The default goes first, so a scenarioFile argument given by a test overwrites it,
        // because VariableSet replaces by key.
        RMScript map = Host(variables.Prepend("scenarioFile=Naval.scn").ToArray());
        map.Main();
        return map;
    }

    private static List<string> Effects(RMScript map)
    {
        return map.Triggers.SelectMany(t => t.Effects).ToList();
    }

    private static List<string> Lines(RMScript map)
    {
        // Gives one string per trigger, conditions before " -> ". Immediate triggers have no
        // condition, so their strings start with " -> ".
        return map.Triggers.Select(t => string.Join(", ", t.Conditions) + " -> " + string.Join("; ", t.Effects)).ToList();
    }

    private static HashSet<string> Draws(Func<string> pick)
    {
        // Duplicates collapse. Comparing sets checks that each expected unit appeared in 60 seeded
        // draws and that no other unit did.
        return Enumerable.Range(0, 60).Select(i => pick()).ToHashSet();
    }

    /// <summary>
    /// Per the assertions, coop player 2 adds a CoopPlayerID entry to the settings log line, while
    /// 3 ends the line after MainPlayerID.
    /// </summary>
    [Theory]
    [InlineData("2", "], CoopPlayerID:[2]")]
    [InlineData("3", "]")]
    public void MainLoadsTheScenarioLogsTheSettingsAndStoresTheTier(string coopPlayerId, string settingsEnd)
    {
        // Level 33 gives tier 2, and tier 2 gives a nugget hitpoints value of 225.
        RMScript map = Host("scenarioFile=Naval.scn", "CoopPlayerID=" + coopPlayerId, "PlayerLevel=33");
        map.region = "Aegean";
        map.Main();

        Assert.Equal("Done.", map.StatusText);
        Assert.Equal("Naval.scn", map.ScenarioFile);
        Assert.Contains("MAP SETTINGS: bIsREPEAT:[False], bIsELITE:[False], bIsLEGENDARY:[False], region:[Aegean], MainPlayerID:[1" + settingsEnd, map.Log);
        Assert.Equal(2, map.VariableGet("GT_PlayerTier", -1));
        Assert.Contains("ModifyProtoUnit(0, Nugget_Guardian, Hitpoints, 225, 0)", Effects(map));
    }

    [Fact]
    public void MainStopsOnAnEmptyScenarioFile()
    {
        // An empty value overrides the default file. Main then stops before loading a scenario or
        // adding any trigger.
        RMScript map = Run("scenarioFile=");

        Assert.Equal("Failed to load. Invalid scenarioFile.", map.StatusText);
        Assert.Null(map.ScenarioFile);
        Assert.Empty(map.Triggers);
    }

    [Theory]
    [InlineData("99", 4, "700")]
    [InlineData("10", 0, "150")]
    public void PlayerLevelIsHeldWithinTheTiers(string playerLevel, int tier, string nuggetHp)
    {
        // 99 is clamped to the top tier 4, and 10 gives tier 0.
        RMScript map = Run("PlayerLevel=" + playerLevel);

        Assert.Equal(tier, map.VariableGet("GT_PlayerTier", -1));
        Assert.Contains("ModifyProtoUnit(0, Nugget_Guardian, Hitpoints, " + nuggetHp + ", 0)", Effects(map));
    }

    [Fact]
    public void SetupWavesRegistersThirteenTimedWavesForPlayer4()
    {
        // Waves are found as the triggers with a CreateUnits effect. There are 13, in the listed
        // timer order, and all of them are player 4's ships.
        List<Trigger> waves = Run().Triggers.Where(t => t.Effects.Any(e => e.StartsWith("CreateUnits"))).ToList();

        int[] times = {120, 160, 190, 240, 280, 340, 380, 420, 480, 580, 720, 790, 840};
        Assert.Equal(times.Select(s => "Timer(" + s + ")"), waves.Select(t => t.Conditions.Single()));
        Assert.All(waves.SelectMany(t => t.Effects), e => Assert.Contains("(4, Gr_Shp_", e));

        // The eighth wave (timer 480) has three groups. The spawn is read from the fourth argument
        // of the first effect, and the full comparison then shows all groups share that spawn and
        // move to Quest_Area_C.
        List<string> mixed = waves[7].Effects;
        string spawn = mixed[0].Split(", ")[3].TrimEnd(')');
        Assert.Contains(spawn, new[]{"Area:Player1", "Area:Player2", "Area:Player3", "Area:Player4"});
        Assert.Equal(new[]
        {
            "CreateUnits(4, Gr_Shp_FireShip, 4, " + spawn + ")", "MoveUnits(4, Gr_Shp_FireShip, Area:Quest_Area_C)",
            "CreateUnits(4, Gr_Shp_Trireme, 2, " + spawn + ")", "MoveUnits(4, Gr_Shp_Trireme, Area:Quest_Area_C)",
            "CreateUnits(4, Gr_Shp_CatTrireme, 3, " + spawn + ")", "MoveUnits(4, Gr_Shp_CatTrireme, Area:Quest_Area_C)"
        }, mixed);
    }

    [Fact]
    public void LegendaryBoostsEveryComputerPlayerOfTheEnemyTeam()
    {
        RMScript map = Run("IsLEGENDARY=true");
        List<string> effects = Effects(map);
        List<string> lines = Lines(map);

        // Both computer players of team 2 (3 Persian, 4 Norse) get the fortress and tower boosts,
        // although CommonMapSetup makes one call per team.
        foreach (string p in new[]{"3, Pe_", "4, No_"})
        {
            Assert.Contains("ModifyProtoUnit(" + p + "Bldg_Fortress, Hitpoints, 15000, 0)", effects);
            Assert.Contains("ModifyProtoUnit(" + p + "Bldg_Fortress, RangedAttackVsShips, 0, 0.5)", effects);
            Assert.Contains("ModifyProtoUnit(" + p + "Bldg_GuardTower, Hitpoints, 5000, 0)", effects);
            Assert.Contains("ModifyProtoUnit(" + p + "Bldg_GuardTower, RangedAttackVsUnits, 0, 0.5)", effects);
        }
        // Each age adds a wall tech followed by a tower tech. Player 3 takes the common wall ids,
        // and player 4 below takes the Norse ones.
        Assert.Contains(" -> SetTechStatus(3, 53, 2); SetTechStatus(3, 54, 2); SetTechStatus(3, 57, 2); SetTechStatus(3, 54, 2); SetTechStatus(3, 58, 2); SetTechStatus(3, 268, 2); SetTechStatus(3, 59, 2); SetTechStatus(3, 302, 2)", lines);
        Assert.Contains(" -> SetTechStatus(4, 53, 2); SetTechStatus(4, 54, 2); SetTechStatus(4, 1502, 2); SetTechStatus(4, 54, 2); SetTechStatus(4, 1503, 2); SetTechStatus(4, 268, 2); SetTechStatus(4, 1504, 2); SetTechStatus(4, 302, 2)", lines);
        Assert.Contains("Timer(240) -> SetTechStatus(3, 833, 2)", lines);
        Assert.Contains("Timer(450) -> SetTechStatus(3, 1757, 2)", lines);
        Assert.Contains("Timer(600) -> SetTechStatus(3, 1500, 2)", lines);
        Assert.Contains("Timer(900) -> SetTechStatus(3, 1180, 2)", lines);
        Assert.Contains("Timer(450) -> SetTechStatus(4, 1483, 2); SetTechStatus(4, 1484, 2)", lines);
        // Team 1 (players 1 and 2) gets no effects at all.
        Assert.DoesNotContain(effects, e => e.Contains("(1, ") || e.Contains("(2, "));
    }

    [Fact]
    public void EliteBoostsTheFortressWallsAndAgesOnly()
    {
        RMScript map = Run("bIsELITE=true");
        List<string> effects = Effects(map);
        List<string> lines = Lines(map);

        Assert.Contains("ModifyProtoUnit(3, Pe_Bldg_Fortress, Hitpoints, 15000, 0)", effects);
        Assert.Contains(" -> SetTechStatus(4, 53, 2); SetTechStatus(4, 54, 2); SetTechStatus(4, 1502, 2); SetTechStatus(4, 54, 2); SetTechStatus(4, 1503, 2); SetTechStatus(4, 268, 2); SetTechStatus(4, 1504, 2); SetTechStatus(4, 302, 2)", lines);
        Assert.Contains("Timer(480) -> SetTechStatus(4, 1420, 2)", lines);
        Assert.Contains("Timer(900) -> SetTechStatus(4, 1483, 2); SetTechStatus(4, 1484, 2)", lines);
        Assert.Contains("Timer(1200) -> SetTechStatus(4, 1501, 2)", lines);
        Assert.Contains("Timer(1800) -> SetTechStatus(4, 1505, 2)", lines);
        // Only the Nugget_Guardian effects from UtilsGT_Init may change ranged attack, and no
        // guard tower is touched.
        Assert.DoesNotContain(effects, e => (e.Contains("RangedAttack") && !e.Contains("Nugget_Guardian")) || e.Contains("GuardTower"));
    }

    [Fact]
    public void ANormalGameBoostsNobody()
    {
        List<string> effects = Effects(Run());

        // A normal game returns from CommonMapSetup at once, so no building or tech effects
        // appear.
        Assert.DoesNotContain(effects, e => e.Contains("Bldg_") || e.StartsWith("SetTechStatus"));
    }

    [Fact]
    public void WallsAndTowersToAgeSTakeTheNorseIdsForTheNorse()
    {
        // With this variable, the ids are the same but in a different order than the default
        // legendary line, and the Norse player still gets 1502 to 1504.
        List<string> lines = Lines(Run("IsLEGENDARY=true", "SetWallsAndTowersToAgeS=true"));

        Assert.Contains(" -> SetTechStatus(3, 53, 2); SetTechStatus(3, 54, 2); SetTechStatus(3, 268, 2); SetTechStatus(3, 57, 2); SetTechStatus(3, 58, 2); SetTechStatus(3, 59, 2); SetTechStatus(3, 302, 2)", lines);
        Assert.Contains(" -> SetTechStatus(4, 53, 2); SetTechStatus(4, 54, 2); SetTechStatus(4, 268, 2); SetTechStatus(4, 1502, 2); SetTechStatus(4, 1503, 2); SetTechStatus(4, 1504, 2); SetTechStatus(4, 302, 2)", lines);
    }

    [Fact]
    public void EachSupportedCivGetsAUnitOfItsOwnAtEachStage()
    {
        string[] civs = {"Greek", "Egyptian", "Celtic", "Persian", "Babylonian", "Norse"};
        string[] prefixes = {"Gr_", "Eg_", "Ce_", "Pe_", "Ba_", "No_"};
        RMScript map = new RMScript();
        map.Random = new Random(3);
        foreach (string civ in civs)
        {
            // Player i + 1 has civs[i], matching the order of m_CivNameArray.
            map.AddPlayer(civ, 1, false);
        }

        for (int i = 0; i < civs.Length; i++)
        {
            foreach (EnumGameOfUnit stage in Enum.GetValues<EnumGameOfUnit>())
            {
                // Each stage is drawn both with and without the flag, and every result must carry
                // that civ's prefix.
                foreach (string unit in Draws(() => map.GetRandomUnit(i + 1, stage)).Concat(Draws(() => map.GetRandomUnit(i + 1, stage, true))))
                {
                    Assert.StartsWith(prefixes[i], unit);
                }
            }
        }
    }

    [Fact]
    public void AnUnsupportedCivThrows()
    {
        RMScript map = new RMScript();
        map.AddPlayer("Roman", 1, false);

        // Assert.Throws requires exactly System.Exception, so a derived exception such as
        // IndexOutOfRangeException would fail this test.
        Assert.Throws<Exception>(() => map.GetRandomUnit(1, EnumGameOfUnit.Early));
    }

    [Fact]
    public void UnitsComeFromTheAgeRangeWithoutAdvisors()
    {
        RMScript map = Host();
        List<FactorySubType> infantry = new List<FactorySubType>{FactorySubType.INF01};

        // Inf_Advisor is also listed at age 2 but is never returned.
        Assert.Equal("Gr_Inf_Swordsman", map.GetRandomUnit(1, 2, 2, infantry));
        Assert.Equal("Gr_Inf_Spearman", map.GetRandomUnit(1, 0, 1, infantry));
        // A minimum above the maximum still returns the age-2 unit.
        Assert.Equal("Gr_Inf_Swordsman", map.GetRandomUnit(1, 3, 2, infantry));
        Assert.Equal(new HashSet<string>{"Gr_Inf_Spearman", "Gr_Inf_Swordsman"}, Draws(() => map.GetRandomUnit(1, 1, 2, infantry)));
    }

    [Fact]
    public void AnAgeWithNoUnitFallsBack()
    {
        RMScript map = Host();

        // FORT has only Inf_Guard, which is listed at age 3, yet asking for age 4 returns it.
        Assert.Equal("Gr_Inf_Guard", map.GetRandomUnit(1, 4, 4, new List<FactorySubType>{FactorySubType.FORT}));
        // SIE01 has no unit at age 2, so the draws give its later units instead.
        Assert.Equal(new HashSet<string>{"Gr_Sie_Ram", "Gr_Sie_Catapult"}, Draws(() => map.GetRandomUnit(1, 2, 2, new List<FactorySubType>{FactorySubType.SIE01})));
    }

    [Fact]
    public void AnEmptyListThrows()
    {
        RMScript map = Host();

        Assert.Throws<Exception>(() => map.GetRandomUnit(1, 1, 4, new List<FactorySubType>()));
        Assert.Throws<Exception>(() => map.GetRandomUnit(1, new List<RandomInfo>()));
    }

    [Fact]
    public void RandomInfoEntriesKeepTheirOwnAgesAndSiegeJoinsOnlyAtAges3And4()
    {
        RMScript map = Host();
        List<RandomInfo> randomList = new List<RandomInfo>
        {
            new RandomInfo{MinAge = 1, MaxAge = 1, ThisFactory = FactorySubType.INF01},
            new RandomInfo{MinAge = 4, MaxAge = 4, ThisFactory = FactorySubType.CAV01}
        };
        // Each entry keeps its own ages: INF01 at age 1 gives only Inf_Spearman, and CAV01 at age
        // 4 gives only Cav_Knight.
        Assert.Equal(new HashSet<string>{"Gr_Inf_Spearman", "Gr_Cav_Knight"}, Draws(() => map.GetRandomUnit(1, randomList)));

        // In this overload, a siege unit appears from age 3, Sie_Ballista only at age 4, and per
        // these draws Sie_Catapult never at age 4.
        HashSet<string> at3 = Draws(() => map.GetRandomUnit(1, 3, 4, true));
        HashSet<string> at4 = Draws(() => map.GetRandomUnit(1, 4, 4, true));
        Assert.Contains(at3, u => u.StartsWith("Gr_Sie_"));
        Assert.DoesNotContain("Gr_Sie_Ballista", at3);
        Assert.Contains("Gr_Sie_Ballista", at4);
        Assert.DoesNotContain("Gr_Sie_Catapult", at4);
        // A range that starts at age 2 gives no siege unit, even though it reaches age 4.
        Assert.DoesNotContain(Draws(() => map.GetRandomUnit(1, 2, 4, true)), u => u.Contains("Sie_"));
    }
}
