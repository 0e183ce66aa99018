// Stand-in for the game engine's random-map host, which can't be had here. It does no map work:
// it holds the players and map variables that the host hands in, and records what the map asks
// of it (log lines, status, terrain, scenario, triggers with their conditions and effects).
using System;

public class Class
{
    public string Name;

    public Class(string name)
    {
        Name = name;
    }
}

public class Trigger
{
    public string Name;
    public System.Collections.Generic.List<string> Conditions = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<string> Effects = new System.Collections.Generic.List<string>();
}

public abstract class RandomMap
{
    private readonly System.Collections.Generic.List<(string Civ, int Team, bool Human)> _players = new System.Collections.Generic.List<(string Civ, int Team, bool Human)>{("Gaia", 0, false)};

    public string region = "";
    public System.Collections.Generic.Dictionary<string, object> Variables = new System.Collections.Generic.Dictionary<string, object>();
    public System.Random Random = new System.Random();
    public System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();
    public string StatusText = "";
    public string Terrain;
    public string ScenarioFile;
    public bool SkipBeautify;
    public System.Collections.Generic.List<string> PlacedObjects = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<Trigger> Triggers = new System.Collections.Generic.List<Trigger>();

    public abstract void Main();

    public int cNumberPlayers
    {
        get { return _players.Count; }
    }

    public void AddPlayer(string civ, int team, bool human)
    {
        _players.Add((civ, team, human));
    }

    public string GetPlayerCiv(int playerId)
    {
        return _players[playerId].Civ;
    }

    public int GetPlayerTeam(int playerId)
    {
        return _players[playerId].Team;
    }

    public bool IsPlayerHuman(int playerId)
    {
        return _players[playerId].Human;
    }

    public T VariableGet<T>(string name, T defaultValue)
    {
        object value;
        if (!Variables.TryGetValue(name, out value))
        {
            return defaultValue;
        }
        return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }

    public void VariableSet(string name, object value)
    {
        Variables[name] = value;
    }

    public void Info(string text)
    {
        Log.Add(text);
        Console.WriteLine("Info: " + text);
    }

    public void SetStatusText(string text, float progress)
    {
        StatusText = text;
        Console.WriteLine(FormattableString.Invariant($"Status: [{text}] {progress:0%}"));
    }

    // Both bounds included.
    public int RandInt(int min, int max)
    {
        return Random.Next(min, max + 1);
    }

    public void GetTerrain(string name)
    {
        Terrain = name;
    }

    public void InitializeFromScenario(string scenarioFile)
    {
        ScenarioFile = scenarioFile;
    }

    public void SetSkipBeautify(bool skip)
    {
        SkipBeautify = skip;
    }

    public void PlaceExternalObjects(Class objectClass, float distance)
    {
        PlacedObjects.Add(FormattableString.Invariant($"{objectClass.Name} ({distance})"));
    }

    public void CreateTrigger(string name, bool active, bool runImmediately, bool loop = false, int priority = 4, bool option6 = false, bool option7 = false)
    {
        Triggers.Add(new Trigger{Name = name});
    }

    public void TriggerCondition_Timer(float seconds)
    {
        Triggers[Triggers.Count - 1].Conditions.Add(FormattableString.Invariant($"Timer({seconds})"));
    }

    public void TriggerEffect_SetTechStatus(int playerId, int techId, int status)
    {
        AddEffect(FormattableString.Invariant($"SetTechStatus({playerId}, {techId}, {status})"));
    }

    public void TriggerEffect_CreateUnits(int playerId, string protoUnit, int count, string location)
    {
        AddEffect(FormattableString.Invariant($"CreateUnits({playerId}, {protoUnit}, {count}, {location})"));
    }

    public void TriggerEffect_MoveUnits(int playerId, string protoUnit, string location)
    {
        AddEffect(FormattableString.Invariant($"MoveUnits({playerId}, {protoUnit}, {location})"));
    }

    public void TriggerEffect_ModifyProtoUnit(int playerId, string protoUnit, string field, float amount, float percent)
    {
        AddEffect(FormattableString.Invariant($"ModifyProtoUnit({playerId}, {protoUnit}, {field}, {amount}, {percent})"));
    }

    private void AddEffect(string line)
    {
        Triggers[Triggers.Count - 1].Effects.Add(line);
    }
}
