// The example program: plays the engine's part for the game's scripts. It reads the player's input
// as lines (click NAME, hover NAME, leave NAME, wait SECONDS) and prints the screen after each.
using System;
using System.Globalization;
using UnityEngine;

Game.Begin();
Console.WriteLine(Game.Screen());
const string usage = "say: click NAME, hover NAME, leave NAME or wait SECONDS";
string line;
while (Engine.running && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    Console.WriteLine("> " + line);
    string said = words.Length < 2 ? usage : words[0] switch
    {
        "click" => Game.Click(words[1]),
        "hover" => Game.Hover(words[1]),
        "leave" => Game.Hover(words[1], false),
        "wait" when float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) => Game.Wait(seconds),
        _ => usage,
    };
    if (said != null) Console.WriteLine(said);
    if (Engine.running) Console.WriteLine(Game.Screen());
}
