// The start: loads the named scene (default the intro), then reads commands from standard input,
// one a line, and prints what they show. Data folders come from STATION_PERSISTENT_DATA and
// STATION_DATA, else folders beside the player.
using System;
using System.IO;

string home = Path.Combine(AppContext.BaseDirectory, "Game_Data");
var host = new Host(args.Length > 0 ? string.Join(" ", args) : "Intro",
    Environment.GetEnvironmentVariable("STATION_PERSISTENT_DATA") ?? Path.Combine(home, "Persistent"),
    Environment.GetEnvironmentVariable("STATION_DATA") ?? home);
Console.WriteLine("scene " + host.Scene + "; commands: " + Host.Help);
string line;
while (!host.quit && (line = Console.ReadLine()) != null)
{
    try
    {
        string shown = host.Command(line);
        if (shown != "")
            Console.WriteLine(shown);
    }
    catch (FormatException)
    {
        Console.WriteLine("not understood: " + line + "\ncommands: " + Host.Help);
    }
}
host.Shutdown();
