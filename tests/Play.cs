using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scenes, GameConstants and PlayerPrefs are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Moves the game on the way a player does, through the example's host.</summary>
static class Play
{
    /// <summary>A clean PlayerPrefs with the given saved progress and cash, then the selection screen.</summary>
    public static void Fresh(int highestLevel = 0, int cash = 0)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Highest Level", highestLevel);
        PlayerPrefs.SetInt("totalAmount", cash);
        Host.Load("Level Selection");
    }

    public static void StartStory(int level)
    {
        Host.Tap("StoryModeBtnClick");
        Host.Tap("ModeNextBtn");
        Host.Tap("selectLevel", level);
        Host.Tap("LoadLevel");
        Host.Wait(3);
    }

    public static void StartFree()
    {
        Host.Tap("ChallengeModeBtnClick");
        Host.Tap("ModeNextBtn");
        Host.Wait(3);
    }

    /// <summary>Plays story level 1 from the pickup to its complete panel.</summary>
    public static void ClearFirstLevel()
    {
        Host.Tap("passengerPicked");
        Host.Drive("destination");
        Host.Wait(4);
    }

    public static bool Shown(string name) => GameObject.Find(name) != null;
    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    public static GamePlayController Controller => GameObject.Find("Game Play Controller").GetComponent<GamePlayController>();
    public static Transform Target => DirectionArrow.arrow.target;

    /// <summary>Collects what the game prints from now on (ad calls, opened addresses).</summary>
    public static StringWriter Log()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }
}
