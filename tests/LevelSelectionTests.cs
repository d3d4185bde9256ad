/*
 * Checks the Level Selection scene through the Play helpers and Host taps: mode choice, the level
 * list and its locks, the briefing, loading, and car choice and purchase. Each test begins with
 * Fresh, which sets the saved highest level and cash before the scene loads. Results are read from
 * shown objects, UI texts, PlayerPrefs, GameConstants and Engine.scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The Level Selection scene: mode choice, level briefing, loading, car choice and purchase.</summary>
public class LevelSelectionTests
{
    [Fact]
    public void StoryOpensTheLevelListWithLevelsAboveTheHighestLockedAndChallengeLoadsFreeMode()
    {
        // With highest level 2, levels 1 to 3 are open, so only Lock 4 to Lock 10 show.
        Fresh(highestLevel: 2);
        Host.Tap("StoryModeBtnClick");
        Host.Tap("ModeNextBtn");
        Assert.True(Shown("Level List"));
        Assert.Equal(new[] { false, false, false, true, true, true, true, true, true, true },
            Enumerable.Range(1, 10).Select(i => Shown("Lock " + i)));

        Fresh();
        Host.Tap("ChallengeModeBtnClick");
        Host.Tap("ModeNextBtn");
        // Challenge mode skips the level list and goes straight to loading; Game Play follows
        // after 3 seconds.
        Assert.True(Shown("Loading"));
        Host.Wait(3);
        Assert.Equal("Game Play", Engine.scene);
        Assert.True(Shown("Challenge Mode Points"));
        Assert.False(Shown("Story Mode Points"));
    }

    [Fact]
    public void ABriefingShowsTheLevelAndHandsItsTimeAndCashToTheGame()
    {
        Fresh(highestLevel: 2);
        Host.Tap("StoryModeBtnClick");
        Host.Tap("ModeNextBtn");
        // Level indices are zero-based, so index 0 is briefed as level "01".
        Host.Tap("selectLevel", 0);
        Assert.Equal(new[] { "01", "Time: 100", "Cash: $290", "Pick a woman from Entrance.", "Drop her to Jewellary shop." },
            new[] { "Level Number", "Level Time", "Level Cash", "Objective 1", "Objective 2" }.Select(Text));
        // Level 1 has only two objectives, so the third stays hidden.
        Assert.False(Shown("Objective 3"));
        Assert.True(Shown("Level Image 1"));
        // The briefing writes the level's time and cash into GameConstants; Game Play reads them
        // for its clock and reward.
        Assert.Equal((100, 290), (GameConstants.currentLevelTime, GameConstants.currentLevelCash));

        // Index 2 is level "03", with three objectives, 130 seconds and $350.
        Host.Tap("selectLevel", 2);
        Assert.Equal("03", Text("Level Number"));
        Assert.Equal("Inform in Security Department.", Text("Objective 3"));
        Assert.False(Shown("Level Image 1"));
        Assert.True(Shown("Level Image 3"));
        Assert.Equal((130, 350), (GameConstants.currentLevelTime, GameConstants.currentLevelCash));
    }

    [Fact]
    public void ATapOnALockedLevelDoesNothing()
    {
        Fresh();
        Host.Tap("StoryModeBtnClick");
        Host.Tap("ModeNextBtn");
        // With the highest level at 0, index 1 is locked, so the tap must change neither the
        // screen nor the level time.
        var (screen, time) = (Host.Screen(), GameConstants.currentLevelTime);
        Host.Tap("selectLevel", 1);
        Assert.Equal((screen, time), (Host.Screen(), GameConstants.currentLevelTime));
    }

    [Fact]
    public void LoadingSavesTheLevelFillsTheBarFrameByFrameThenLoadsTheGame()
    {
        Fresh(highestLevel: 3);
        Host.Tap("StoryModeBtnClick");
        Host.Tap("ModeNextBtn");
        Host.Tap("selectLevel", 3);
        Host.Tap("LoadLevel");
        // LoadLevel saves the chosen index at once; index 3 later shows up in Game Play as Level
        // 4.
        Assert.Equal(3, PlayerPrefs.GetInt("Current Level"));
        Host.Wait(1);
        float fill = GameObject.Find("Loading Bar").GetComponent<UnityEngine.UI.Image>().fillAmount;
        Assert.InRange(fill, 0.3f, 0.6f);
        // The loading car's x position follows the bar as fill * 1900, so a fill of 0.4 puts it at
        // 760.
        Assert.Equal(fill * 1900, GameObject.Find("Loading Car").transform.position.x, 2);
        // One second in, the game scene has not loaded yet; it loads by three seconds.
        Assert.Equal("Level Selection", Engine.scene);
        Host.Wait(2);
        Assert.Equal("Game Play", Engine.scene);
        Assert.True(Shown("Level 4"));
    }

    [Fact]
    public void ACarIsShownAndBoughtWithTheSavedCash()
    {
        Fresh(cash: 2500);
        Host.Tap("vahicalClickBtn", 2);
        Assert.True(Shown("Car 2") && Shown("Car 2 Info") && !Shown("Car 1") && !Shown("Car 1 Info"));
        // The chosen car's button is scaled to 0.85 and the others to 0.5875.
        Assert.Equal(0.85f, GameObject.Find("Vehicle Button 2").transform.localScale.x);
        Assert.Equal(0.5875f, GameObject.Find("Vehicle Button 1").transform.localScale.x);
        Assert.Equal("BUY : $1000", Text("Required Cash"));
        Host.Tap("buyCar");
        // 2500 - 1000 leaves 1500 shown and saved, and "car 2" set to 1 marks the car as bought.
        Assert.Equal("1500", Text("Total Cash"));
        Assert.Equal((1, 1500), (PlayerPrefs.GetInt("car 2"), PlayerPrefs.GetInt("totalAmount")));
        Assert.False(Shown("Car 2 Lock") || Shown("Buy"));

        // The chosen texture index is stored in GameConstants.carTexture.
        Host.Tap("TextureSelection", 2);
        Assert.Equal(2, GameConstants.carTexture);
        Host.Tap("BackBtnClick");
        Assert.Equal("Main Menu", Engine.scene);
    }

    [Fact]
    public void BuyingWithoutEnoughCashShowsTheHintForThreeSecondsAndKeepsCashAndCar()
    {
        Fresh(cash: 500);
        Host.Tap("vahicalClickBtn", 3);
        Host.Tap("buyCar");
        var earned = GameObject.Find("Earned Cash").GetComponent<Animator>();
        Assert.True(Shown("Not Enough Cash") && earned.GetBool("playAnimation"));
        Host.Wait(2.9f);
        Assert.True(Shown("Not Enough Cash"));
        Host.Wait(0.2f);
        // The hint and its cash animation last three seconds: still up at 2.9 and gone by 3.1.
        Assert.False(Shown("Not Enough Cash") || earned.GetBool("playAnimation"));
        // A failed purchase leaves the cash, the car's saved flag, its lock and the Buy button as
        // they were.
        Assert.Equal("500", Text("Total Cash"));
        Assert.Equal((0, 500), (PlayerPrefs.GetInt("car 3"), PlayerPrefs.GetInt("totalAmount")));
        Assert.True(Shown("Car 3 Lock") && Shown("Buy"));
    }
}
