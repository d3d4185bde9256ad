/*
 * Runs one play session. On load it activates the chosen car and either a story level or the timed
 * free mode. Each frame it counts down and reacts to the static result flags in GameConstants: a
 * failure opens the failed panel in story mode or the summary panel in free mode, and a completion
 * saves progress. Every end handler sets IsTimerStop, so Update does nothing afterwards. The
 * buttons pause, resume and load scenes, and ads are shown while "Ads Removed" is 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlayController : MonoBehaviour
{
    //GameObjects
    public GameObject pausePanel;
    public GameObject levelCompletePanel;
    public GameObject levelFailedPanel;
    public GameObject summaryPanel;
    public GameObject userTimer;
    public GameObject textTimer;
    public GameObject base1;
    public GameObject storyModePoints;
    public GameObject challengeModePoints;
    public GameObject populationGenerator;
    public GameObject rccCamera;
    public GameObject enjoying;
    public GameObject rateus;
    public GameObject feedback;
    public GameObject[] levels;
    public GameObject[] Cars;
    public GameObject[] sittedPassengers;

    //UI Text
    public Text time;
    public Text tAmount;
    public Text thisRide;

    /// <summary>
    /// Seconds left on the countdown. Awake sets it, Update drains it and UpdateTime raises it.
    /// </summary>
    private float currentTime;
    private float bonusTime;
    public int tempTime;
    private int sp; // for timer
    private int ep;
    private int preSp;
    private int preEp;
    private int level;
    private bool startIncrement;

    void Awake()
    {
        // Pausing sets timeScale to 0, and pauseRestartBtnClick reloads this scene without
        // restoring it. Resetting it here keeps the new session from starting frozen.
        Time.timeScale = 1;

        if (PlayerPrefs.GetInt("Ads Removed") == 0)
        {
            ConsoliAds.Instance.HideBanner();
        }
        
        // LevelSelectionManager.LoadLevel stores this value before the gameplay scene loads.
        level = PlayerPrefs.GetInt("Current Level");
		rccCamera = GameObject.Find ("RCCCamera").gameObject;
        rccCamera.GetComponent<AudioListener>().enabled = true;
        // carIndex 1, 2 or 3 activates Cars[0], Cars[1] or Cars[2] and makes the camera follow
        // that car. Any other value activates no car and leaves the camera target as it was.
        if (GameConstants.carIndex == 1)
        {
            Cars[0].SetActive(true);
            rccCamera.GetComponent<RCC_Camera>().playerCar = Cars[0].transform;
        }
        else if (GameConstants.carIndex == 2)
        {
            rccCamera.GetComponent<RCC_Camera>().playerCar = Cars[1].transform;
            Cars[1].SetActive(true);
        }
        else if (GameConstants.carIndex == 3)
        {
            Cars[2].SetActive(true);
            rccCamera.GetComponent<RCC_Camera>().playerCar = Cars[2].transform;
        }
        if (GameConstants.IsFreeMode)
        {
            userTimer.SetActive(true);
            textTimer.SetActive(true);
            // Free mode starts with 250 seconds, which the timer shows as 04:10.
            currentTime = 250;
            storyModePoints.SetActive(false);
            challengeModePoints.SetActive(true);
        }
        else
        {
            base1.SetActive(false);
            userTimer.SetActive(false);
            textTimer.SetActive(false);
            storyModePoints.SetActive(true);
            challengeModePoints.SetActive(false);
            // Story mode uses the time limit stored by LevelSelectionManager.selectLevel, for
            // example 150 for the second level.
            currentTime = GameConstants.currentLevelTime;
            // Cases 0 to 9 each activate levels[level]. A level outside that range activates no
            // level object.
            switch (level)
            {
                case 0:
                    levels[level].SetActive(true);
                    break;
                case 1:
                    levels[level].SetActive(true);
                    break;
                case 2:
                    levels[level].SetActive(true);
                    break;
                case 3:
                    levels[level].SetActive(true);
                    break;
                case 4:
                    levels[level].SetActive(true);
                    break;
                case 5:
                    levels[level].SetActive(true);
                    break;
                case 6:
                    levels[level].SetActive(true);
                    break;
                case 7:
                    levels[level].SetActive(true);
                    break;
                case 8:
                    levels[level].SetActive(true);
                    break;
                case 9:
                    levels[level].SetActive(true);
                    break;
            }
        }
       
    }
    // Use this for initialization
    void Start()
    {
       // GameConstants fields are static and keep the previous session's values across a scene
       // reload, so they are cleared here before the first Update.
       GameConstants.IsTimerStop = false;
        GameConstants.IsLevelFailed = false;
        GameConstants.IsLevelCompleted = false;
        GameConstants.IsCustomerTimerStart = false;
        preEp = 0;
        preSp = 0;
        Time.timeScale = 1;

    }

    // Update is called once per frame
    void Update()
    {
        if (!GameConstants.IsTimerStop)
        {
            
            //Timer
            if (currentTime > 1)
            {
                currentTime -= Time.deltaTime;
                int minutes = Mathf.FloorToInt(currentTime / 60F);
                int seconds = Mathf.FloorToInt(currentTime - minutes * 60);
                time.text = string.Format("{00:00}:{1:00}", minutes, seconds);
            }
            else
            {
                GameConstants.IsLevelFailed = true;
            }
            // The failed flag is checked in the same frame it is raised. The handlers set
            // IsTimerStop, so this whole block is skipped from the next frame on.
            if (GameConstants.IsLevelFailed)
            {
                if (!GameConstants.IsFreeMode)
                {
                    levelFailed();
                }
                else
                {
                    levelSummary();
                }
                 
            }
            if (GameConstants.IsLevelCompleted)
            {
               levelCompleted();
            }
        }
    }

    //Open Pause Panel
    public void pauseBtnClick()
    {
        BtnClickSound();
         pausePanel.SetActive(true);
        // With timeScale at 0, Time.deltaTime is 0, so the countdown holds until resumeBtnClick
        // sets the scale back to 1.
        Time.timeScale = 0;

        if (PlayerPrefs.GetInt("Ads Removed") == 0)
        {
            ConsoliAds.Instance.ShowBanner(1);
        }
    }

    //Resume Button
    public void resumeBtnClick()
    {
        BtnClickSound();
        pausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    //Next Btn
    public void nextBtnClick()
    {
        BtnClickSound();
        SceneManager.LoadScene("Level Selection");
    }

    //Restart
    public void restartBtnClick()
    {
        BtnClickSound();
        SceneManager.LoadScene("Game Play");
    }
    //Restart
    public void pauseRestartBtnClick()
    {
        BtnClickSound();
        SceneManager.LoadScene("Game Play");

        if (PlayerPrefs.GetInt("Ads Removed") == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }

    }

    //MainMenu
    public void mainMenuBtnClick()
    {
        BtnClickSound();
        SceneManager.LoadScene("Main Menu");
    }
    //MainMenu
    public void pauseMainMenuBtnClick()
    {
        BtnClickSound();
        SceneManager.LoadScene("Main Menu");

        if (PlayerPrefs.GetInt("Ads Removed") == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }

    }

    private  void levelCompleted()
    {
        hidepassengers();

        // The next level unlocks only when the player finishes their highest unlocked level;
        // replaying an earlier one changes nothing. Example: finishing level 3 with highest 3
        // stores 4. Finishing level 9 first stores 10, then the next check sets it back to 9, so
        // this method never stores more than 9.
        if (level == PlayerPrefs.GetInt("Highest Level"))
        {
            PlayerPrefs.SetInt("Highest Level", level + 1);
        }
        if(level == 9)
        {
            PlayerPrefs.SetInt("Highest Level", level);
        }
        rccCamera.GetComponent<AudioSource>().Stop();
        rccCamera.GetComponent<AudioListener>().enabled = false;
        GameConstants.IsTimerStop = true;
        levelCompletePanel.SetActive(true);
        // Clearing the flag keeps Update from calling this again.
        GameConstants.IsLevelCompleted = false;

        // The rate-us panel appears only when the counter is exactly 3. rating and ratingNo set it
        // back to 0.
        GameConstants.consectiveLeveComplete++;
        if (GameConstants.consectiveLeveComplete == 3)
        {
            enjoying.SetActive(true);
        }
	    if(PlayerPrefs.GetInt("Ads Removed") == 0) 
			{
                    ConsoliAds.Instance.ShowInterstitial(1);
                    ConsoliAds.Instance.ShowBanner(0);
			} 
    }
    /// <summary>
    /// Same end sequence as levelSummary, which free mode uses instead. The two differ in the panel
    /// shown and the banner argument, 0 here and 1 there.
    /// </summary>
    private void levelFailed()
    {
        hidepassengers();
        GameConstants.IsTimerStop = true;
        levelFailedPanel.SetActive(true);
        GameConstants.IsLevelFailed = false;
        rccCamera.GetComponent<AudioSource>().Stop();
        rccCamera.GetComponent<AudioListener>().enabled = false;
        if (PlayerPrefs.GetInt("Ads Removed") == 0)
        {
            print("failed");
            ConsoliAds.Instance.ShowInterstitial(1);
            ConsoliAds.Instance.ShowBanner(0);
        }
    }
    private void levelSummary()
    {
        hidepassengers();
        GameConstants.IsTimerStop = true;
        GameConstants.IsLevelFailed = false;
        summaryPanel.SetActive(true);
        rccCamera.GetComponent<AudioSource>().Stop();
        rccCamera.GetComponent<AudioListener>().enabled = false;
        if (PlayerPrefs.GetInt("Ads Removed") == 0)
        {
            print("Summary");
            ConsoliAds.Instance.ShowInterstitial(1);
            ConsoliAds.Instance.ShowBanner(1);
        }
    }
    /// <summary>
    /// Hides every seated passenger when a session ends. Every element of the array must be
    /// assigned.
    /// </summary>
    public void hidepassengers()
    {
        for (int i = 0; i < sittedPassengers.Length; i++)
        {
            sittedPassengers[i].SetActive(false);
        }
    }
    /// <summary>
    /// Adds bonus seconds to the live countdown and to the public tempTime running total.
    /// </summary>
    public void UpdateTime(int bonus)
    {
        currentTime += bonus;
        tempTime += bonus;
    }
    public float getGameTime()
    {
        return currentTime;
    }
    public void BtnClickSound()
    {
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Opens the rating URL from the ad configuration and resets the counter, so the prompt can
    /// come up again after three more wins.
    /// </summary>
    public void rating()
    {
        Application.OpenURL(ConsoliAds.Instance.adIDList.gpRateUsURL);
        GameConstants.consectiveLeveComplete = 0;
        BtnClickSound();
    }
    public void ratingNo()
    {
        BtnClickSound();
        GameConstants.consectiveLeveComplete = 0;
    }
}
