/*
 * Checks the Game Play scene end to end through the Play helpers and Host actions: car and mode
 * setup, the clock, each story level, level-complete progress, the rating prompt, free-mode fares,
 * cash display, pause buttons and the direction arrow. Each test starts from Fresh, which resets
 * PlayerPrefs and opens Level Selection, then enters play with StartStory or StartFree. Results
 * are read from shown objects, UI texts, PlayerPrefs, GameConstants and the console output
 * captured by Log.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The Game Play scene: start of play, countdown, story levels, level complete, free trips, cash, buttons, arrow.</summary>
public class GamePlayTests
{
    [Fact]
    public void TheChosenCarIsSwitchedOnAndFollowedAndTheModeSetsTheTime()
    {
        Fresh();
        // Car 2 is tapped before car 1, so the later choice must be the one switched on and
        // followed.
        Host.Tap("vahicalClickBtn", 2);
        Host.Tap("vahicalClickBtn", 1);
        StartStory(0);
        Assert.True(Shown("Car 1") && !Shown("Car 2") && !Shown("Car 3"));
        Assert.Same(GameObject.Find("Car 1").transform, GameObject.Find("RCCCamera").GetComponent<RCC_Camera>().playerCar);
        Assert.True(Shown("Level 1") && !Shown("Level 2") && !Shown("Challenge Mode Points"));
        // Level 1 gives 100 seconds and the clock may already have run a little, hence the
        // one-second range.
        Assert.InRange(Controller.getGameTime(), 99, 100);

        Host.Load("Level Selection");
        StartFree();
        Assert.True(Shown("Challenge Mode Points") && Shown("Customer Icon") && !Shown("Story Mode Points"));
        Assert.InRange(Controller.getGameTime(), 249, 250);
    }

    [Fact]
    public void TimeRunningOutFailsAStoryLevelButEndsFreeModeWithTheSummary()
    {
        Fresh();
        StartStory(0);
        // The clock shows minutes and seconds, so 100 seconds that have just started running reads
        // 01:39.
        Assert.Equal("01:39", Text("Time"));
        Host.Wait(10);
        Assert.Equal("01:29", Text("Time"));
        // Together with the first 10 seconds this waits out the whole 100 seconds, which fails the
        // level instead of showing the summary.
        Host.Wait(90);
        Assert.True(Shown("Level Failed Panel") && !Shown("Summary Panel"));

        Host.Load("Level Selection");
        StartFree();
        // 250 seconds is the whole free-mode time, which ends play with the summary.
        Host.Wait(250);
        Assert.True(Shown("Summary Panel") && !Shown("Level Failed Panel"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    public void EachStoryLevelIsPlayedThroughByDrivingToItsChildrenInOrder(int level)
    {
        // Setting the highest level to the level under test unlocks it in the list.
        Fresh(highestLevel: level);
        StartStory(level);
        var children = Scenes.LevelChildren[level];
        // Levels that begin with a pickup need the passenger picked before any driving.
        if (children[0] == "pickup") Host.Tap("passengerPicked");
        // Only the point, destination and Final children are driven to, in their listed order; the
        // level must not complete before the last of them.
        foreach (var child in children.Where(c => c == "point" || c == "destination" || c == "Final"))
        {
            Assert.False(Shown("Level Complete Panel"));
            Host.Drive(child);
            Host.Wait(9);
        }
        Assert.True(Shown("Level Complete Panel"));
        Assert.Equal("$" + GameConstants.currentLevelCash, Text("Total Amount"));
        // Clearing a level raises the highest level to the next one, capped at 9: level 4 gives 5
        // and level 9 stays 9.
        Assert.Equal(Math.Min(level + 1, 9), PlayerPrefs.GetInt("Highest Level"));
    }

    [Fact]
    public void OnlyTheFirstClearOfTheNewestLevelRaisesTheHighestLevel()
    {
        Fresh();
        StartStory(0);
        ClearFirstLevel();
        Assert.True(Shown("Level Complete Panel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Highest Level"));

        // With the highest level already 2, clearing level 1 leaves it at 2.
        Fresh(highestLevel: 2);
        StartStory(0);
        ClearFirstLevel();
        Assert.True(Shown("Level Complete Panel"));
        Assert.Equal(2, PlayerPrefs.GetInt("Highest Level"));
    }

    /// <summary>
    /// Each round replays level 1 from the complete panel and records whether the prompt is up,
    /// giving one flag per clear in order.
    /// </summary>
    static bool[] PromptsOverClears(int count) => Enumerable.Range(0, count).Select(i =>
    {
        Host.Tap("nextBtnClick");
        StartStory(0);
        ClearFirstLevel();
        return Shown("Enjoying Prompt");
    }).ToArray();

    [Fact]
    public void TheRatingPromptOpensOnExactlyTheThirdClearInARowAndEitherAnswerStartsTheCountAgain()
    {
        Fresh();
        StartStory(0);
        ClearFirstLevel();
        // Answering no resets the count, so the next three clears go false, false, then true.
        Host.Tap("ratingNo");
        Assert.Equal(new[] { false, false, true, false }, PromptsOverClears(4));

        var log = Log();
        Host.Tap("rating");
        // The rating answer opens the rate-us address from the ad ID list, seen in the captured
        // console output.
        Assert.Contains("OpenURL " + ConsoliAds.Instance.adIDList.gpRateUsURL, log.ToString());
        Assert.Equal(new[] { false, false, true }, PromptsOverClears(3));
    }

    /// <summary>
    /// Turns an mm:ss clock into seconds: "01:29" gives 1 * 60 + 29 = 89.
    /// </summary>
    static int Seconds(string clock) => int.Parse(clock[..2]) * 60 + int.Parse(clock[3..]);

    [Fact]
    public void AFreeTripPaysTheFarePlusTwiceTheSecondsLeftAndCountsTheRide()
    {
        Fresh(cash: 1000);
        StartFree();
        var pickup = Target;
        var passenger = GameObject.FindGameObjectWithTag("Passengers").GetComponent<Animator>();
        Assert.Same(pickup, passenger.transform.parent);
        Assert.False(passenger.GetBool("isLookingCar"));
        Host.Drive(pickup.gameObject.name);
        Assert.True(passenger.GetBool("isLookingCar"));

        Host.Tap("passengerPicked");
        // The fare falls in 50 to 199 and the customer timer in 70 to 99 seconds.
        int fare = int.Parse(Text("This Ride"));
        int seconds = Seconds(Text("Customer Timer"));
        Assert.InRange(fare, 50, 199);
        Assert.InRange(seconds, 70, 99);
        var drop = Target;
        Assert.NotSame(pickup, drop);
        Assert.Equal("destination", drop.gameObject.tag);
        float time = Controller.getGameTime();

        Host.Wait(10.5f);
        Host.Drive(drop.gameObject.name);
        Host.Wait(1.5f);
        // The 10.5 second wait and the drive take 11 whole seconds off the customer timer; a fare
        // of 120 with 80 seconds shown leaves 69 and earns 120 + 2 * 69 = 258.
        int secondsLeft = seconds - 11;
        int earned = fare + 2 * secondsLeft;
        Assert.Equal("$" + (1000 + earned), Text("Total Amount"));
        // The game clock loses the 12 seconds waited plus 0.02 and gains the seconds left on the
        // customer timer, checked to one decimal.
        Assert.Equal(time - 12.02f + secondsLeft, Controller.getGameTime(), 1);
        // The dropped target is retagged point and the next target's collider is off.
        Assert.Equal("point", drop.gameObject.tag);
        Assert.False(Target.GetComponent<BoxCollider>().enabled);

        // Waiting out the rest of free mode brings up the summary with this one ride.
        Host.Wait(350);
        Assert.Equal(new[] { "1", earned.ToString(), earned.ToString() },
            new[] { "Total Rides", "Total Earned", "Average Earned" }.Select(Text));
    }

    [Fact]
    public void ACustomerTimerRunningOutSendsThePassengerAwayUnpaid()
    {
        Fresh();
        StartFree();
        Host.Tap("passengerPicked");
        var drop = Target;
        Host.Wait(100);
        // The customer timer starts at 99 seconds at most, so after 100 seconds it has run out.
        Assert.Equal("00", Text("Customer Timer"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("Droped"));
        Assert.Equal("point", drop.gameObject.tag);
        Assert.False(Target.GetComponent<BoxCollider>().enabled);
        // The passenger leaves unpaid, so the shown and the saved cash both stay at zero.
        Assert.Equal("$0", Text("Total Amount"));
        Assert.Equal(0, PlayerPrefs.GetInt("totalAmount"));
    }

    [Fact]
    public void ARewardIsSavedAndTheShownCashCountsUpToIt()
    {
        Fresh(cash: 100);
        StartStory(0);
        Host.Tap("passengerPicked");
        Host.Drive("destination");
        // 100 saved plus level 1's 290 is saved at once as 390.
        Assert.Equal(390, PlayerPrefs.GetInt("totalAmount"));
        Host.Wait(0.5f);
        // Half a second in, the shown cash is between the old and new amounts; the slice drops the
        // leading "$".
        Assert.InRange(int.Parse(Text("Total Amount")[1..]), 101, 389);
        Host.Wait(0.6f);
        Assert.Equal("$390", Text("Total Amount"));
    }

    [Fact]
    public void PauseStopsTheClockAndTheButtonsResumeRestartOrLeaveWithTheirAds()
    {
        Fresh();
        StartStory(0);
        var log = Log();
        Host.Tap("pauseBtnClick");
        float time = Controller.getGameTime();
        Host.Wait(2);
        Assert.True(Shown("Pause Panel"));
        Assert.Equal(time, Controller.getGameTime());
        Host.Tap("resumeBtnClick");
        Host.Wait(2);
        Assert.False(Shown("Pause Panel"));
        // After resuming, the clock has run about the 2 seconds waited.
        Assert.InRange(Controller.getGameTime(), time - 2.1f, time - 1.9f);

        Host.Tap("pauseRestartBtnClick");
        // Restarting from pause, or later from the failed or complete panel, sets the clock back
        // to the full 100 seconds.
        Assert.InRange(Controller.getGameTime(), 99.9f, 100);
        Host.Wait(5);
        Host.Tap("restartBtnClick");
        Assert.InRange(Controller.getGameTime(), 99.9f, 100);
        Host.Tap("pauseMainMenuBtnClick");
        Assert.Equal("Main Menu", Engine.scene);
        // Only lines starting with "ad:" are kept, so this is every ad call from the first pause
        // through leaving, in order.
        Assert.Equal("ad: ShowBanner 1,ad: ShowInterstitial 1,ad: HideBanner,ad: HideBanner,ad: ShowInterstitial 1",
            string.Join(",", log.ToString().Split(Environment.NewLine).Where(line => line.StartsWith("ad:"))));

        Host.Load("Level Selection");
        StartStory(0);
        Host.Tap("mainMenuBtnClick");
        Assert.Equal("Main Menu", Engine.scene);
        Host.Load("Level Selection");
        StartStory(0);
        // Next on the complete panel returns to Level Selection.
        Host.Tap("nextBtnClick");
        Assert.Equal("Level Selection", Engine.scene);
    }

    /// <summary>
    /// Passes when the arrow's forward vector matches the unit vector from the arrow to the target
    /// within three decimals.
    /// </summary>
    static void AssertArrowFaces(Transform target)
    {
        var arrow = DirectionArrow.arrow.transform;
        Vector3 facing = arrow.rotation * Vector3.forward, toward = target.position - arrow.position;
        Assert.Equal(0, Vector3.Distance(facing, new Vector3(toward.x / toward.magnitude, toward.y / toward.magnitude, toward.z / toward.magnitude)), 3);
    }

    [Fact]
    public void TheArrowTurnsTowardItsCurrentTarget()
    {
        Fresh();
        StartStory(0);
        // The arrow first points at the pickup and switches to the destination once the passenger
        // is picked.
        Assert.Equal("pickup", Target.gameObject.name);
        AssertArrowFaces(Target);
        Host.Tap("passengerPicked");
        Assert.Equal("destination", Target.gameObject.name);
        AssertArrowFaces(Target);
    }
}
