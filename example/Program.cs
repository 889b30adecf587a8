using System;
using UnityEngine;

// The start: the Splash scene, then one command a line from standard input until the input ends or the game quits.
Player.Start("Splash");
string line;
while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
{
    try
    {
        Player.Do(line);
    }
    catch (Exception e)
    {
        Console.WriteLine($"{line}: {e.Message}");
    }
}
