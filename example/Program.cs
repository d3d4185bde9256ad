// The start: does Unity's part for the game's scripts, reading one command a line from standard
// input and printing the screen after each (see README.md).
using System;
using UnityEngine;

Host.Load("Level Selection");
Console.WriteLine(Host.Screen());
for (string line; (line = Console.ReadLine()) != null;)
{
    if (line.Trim() == "") continue;
    Console.WriteLine("> " + line);
    try
    {
        Host.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
    Console.WriteLine(Host.Screen());
}
// The engine saves PlayerPrefs on quit.
PlayerPrefs.Save();
