// The host's part: players, map variables (name=value arguments; region= sets the region),
// Main(), then what the map set up. The engine stand-in prints the status and log lines as they come.
using System;

RMScript map = new RMScript();
map.AddPlayer("Greek", 1, true);
map.AddPlayer("Greek", 1, true);
map.AddPlayer("Persian", 2, false);
map.AddPlayer("Norse", 2, false);

foreach (string arg in args)
{
    string[] pair = arg.Split('=', 2);
    if (pair[0] == "region")
    {
        map.region = pair[1];
    }
    else
    {
        map.VariableSet(pair[0], pair[1]);
    }
}

map.Main();

Console.WriteLine("Scenario: " + map.ScenarioFile + ", status: " + map.StatusText);
Console.WriteLine("Triggers: " + map.Triggers.Count);
foreach (Trigger trigger in map.Triggers)
{
    Console.WriteLine(trigger.Name + " [" + string.Join(", ", trigger.Conditions) + "] -> " + string.Join("; ", trigger.Effects));
}
