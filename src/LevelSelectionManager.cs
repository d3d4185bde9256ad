/*
 * Drives the level selection screen. The player picks story or challenge mode, picks a vehicle
 * (buying it with saved cash if needed) and, in story mode, picks an unlocked level. The level,
 * time limit, reward, car and mode are passed on through PlayerPrefs and the static GameConstants
 * fields. A frame-based loading bar then moves a car across the screen and loads the gameplay
 * scene when the bar is full.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectionManager : MonoBehaviour
{
    //GameObjects
    public GameObject loadingImage;
    public GameObject car;
    public GameObject clickSound;
    public GameObject levelSelection;
    public GameObject levelInformation;
    public GameObject l1;
    public GameObject l2;
    public GameObject NotHaveCash;
    public GameObject buying;
    
    public GameObject vahicle1;
    public GameObject vahicle2;
    public GameObject vahicle3;
    public GameObject car1;
    public GameObject car2;
    public GameObject car3;
    public GameObject info1;
    public GameObject info2;
    public GameObject info3;
    public GameObject buyBtn;
    public GameObject earnedCash;
    public GameObject modeNextBtn;
    public GameObject obj;
    
    //UI
    public Text levelNumber;
    public Text objective1;
    public Text objective2;
    public Text objective3;
    public Text cash;
    public Text time;

    public Text totalCash;
    public Text requiredCash;
    public GameObject[] locks;
    public GameObject[] levelImages;

    /// <summary>
    /// While true, Update fills the loading bar each frame and then loads the gameplay scene.
    /// </summary>
    public bool isLoading;
    AsyncOperation AO;
    /// <summary>
    /// Index of the chosen level; LoadLevel saves it as "Current Level".
    /// </summary>
    int level = 0;
    /// <summary>
    /// Last fill amount of the loading bar, from 0 to 1. It sets the loading car's x position.
    /// </summary>
    float position = 0.005f;
    int highestLevel;
    int levelTime;
    int levelCash;
    int totalAmount = 0;
    /// <summary>
    /// Price of the vehicle last shown by vahicalClickBtn. buyCar compares totalAmount against it.
    /// </summary>
    int requiredAmount = 0;
    /// <summary>
    /// Vehicle last picked by vahicalClickBtn. buyCar acts only for 2 or 3.
    /// </summary>
    int carIndex;
    // Use this for initialization
    void Start()
    {
        // Saved cash defaults to 0 when no value is saved.
        totalAmount = PlayerPrefs.GetInt("totalAmount", 0);
        totalCash.text = totalAmount.ToString();
        requiredAmount = 0;
        requiredCash.text = requiredAmount.ToString();
        Time.timeScale = 1;
        // Index of the highest unlocked level. It is 0 when the key is missing, so the first level
        // starts unlocked.
        highestLevel = PlayerPrefs.GetInt("Highest Level");
        unlockLevels();
        buyBtn.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        if (isLoading)
        {

            // The fill grows by 0.009 per frame, not per second, so the load takes about 112
            // frames whatever the frame rate. Image clamps fillAmount to 1.
            loadingImage.transform.GetChild(0).GetComponent<Image>().fillAmount += 0.009f;
            position = loadingImage.transform.GetChild(0).GetComponent<Image>().fillAmount;
            if (car.transform.position.x < 3800)
            {
                // The car's x follows the fill as fill × 1900, so a fill of 0.5 puts it at x 950.
                // y stays at 25.
                car.transform.position = new Vector3(position*950 * 2, 25, 0);
            }

            // The exact comparison holds because fillAmount is clamped to exactly 1. isLoading is
            // cleared first, so the scene load starts only once.
            if (position == 1)
            {
                isLoading = false;
                SceneManager.LoadSceneAsync("Game Play");
            }
        }
    }

    public void selectLevel(int index)
    {
        // A level can be chosen only while its lock object is inactive. unlockLevels hides the
        // locks up to highestLevel.
        if (!locks[index].activeInHierarchy)
        {
            sound();
            level = index;
            // Makes a two-digit label, so index 3 shows "04". Case 9 overwrites it with "10" to
            // avoid "010".
            levelNumber.text = "0" + (index + 1).ToString();
            hideAllImages();
            levelImages[index].SetActive(true);
            // obj is the third objective line: shown here, hidden again for two-objective levels.
            obj.SetActive(true);
          
            // Sets the time limit, cash reward and objective text for indices 0 to 9. Any other
            // index leaves the values of the previous pick.
            switch (index)
            {
                case 0:
                    levelTime = 100;
                    levelCash = 290;
                    time.text = "Time: " + levelTime.ToString();
                    cash.text = "Cash: $" + levelCash.ToString();
                    objective1.text = "Pick a woman from Entrance.";
                    objective2.text = "Drop her to Jewellary shop.";
                    objective3.text = " ";
                    obj.SetActive(false);
                    break;
                case 1:
                    levelTime = 150;
                    levelCash = 320;
                    time.text = "Time: " + levelTime.ToString();
                    cash.text = "Cash: $" + levelCash.ToString();
                    objective1.text = "Pick a woman and her kid from Entrance.";
                    objective2.text = "Drop them to Baby and Mama's shop.";
                    objective3.text = "After shopping Drop them to Exit Area.";
                    break;
                case 2:
                    levelTime = 130;
                    levelCash = 350;
                    time.text = "Time: " + levelTime.ToString();
                    cash.text = "Cash: $" + levelCash.ToString();
                    objective1.text = "Pick a lost kid.";
                    objective2.text = "Drop him to Grocery store with his parents.";
                    objective3.text = "Inform in Security Department.";
                    break;
                case 3:
                    levelTime = 120;
                    levelCash = 410;
                    time.text = "Time: " + levelTime.ToString();
                    cash.text = "Cash: $" + levelCash.ToString();
                    objective1.text = "Pick a woman with her pile of bags from grocery store.";
                    objective2.text = "Drop her to parking area.";
                    objective3.text = " ";
                    obj.SetActive(false);
                    break;
                case 4:
                    levelTime = 315;
                    levelCash = 465;
                    time.text = "Time: " + levelTime.ToString();
                    cash.text = "Cash: $" + levelCash.ToString();
                    objective1.text = "Pick a disable person from parking area.";
                    objective2.text = "Take him to Watches' shop, then to grocery store.";
                    objective3.text = "After shopping Drop him to parking Area.";
                    break;
                case 5:
                    levelTime = 210;
                    levelCash = 500;
                    time.text = "Time: " + levelTime.ToString();
                    cash.text = "Cash: $" + levelCash.ToString();
                    objective1.text = "Collect fresh stock's packages from parking area.";
                    objective2.text = "Deliver it to super grocery store.";
                    objective3.text = "Deliver it to cloth shop and then to cometic shop.";
                    break;
                case 6:
                    levelTime = 180;
                    levelCash = 550;
                    time.text = "Time: " + levelTime.ToString();
                    cash.text = "Cash: $" + levelCash.ToString();
                    objective1.text = "Collect a Valuable thing of a shopper in cosmetic shop.";
                    objective2.text = "Deliver it to owner in exit area.";
                    objective3.text = "Inform in Security Department.";
                    break;
                case 7:
                    levelTime = 120;
                    levelCash = 620;
                    time.text = "Time: " + levelTime.ToString();
                    cash.text = "Cash: $" + levelCash.ToString();
                    objective1.text = "Pick a Family from Parking.";
                    objective2.text = "Drop them to T&S Clothing Sale Shop.";
                    objective3.text = " ";
                    obj.SetActive(false);
                    break;
                case 8:
                    levelTime = 200;
                    levelCash = 860;
                    time.text = "Time: " + levelTime.ToString();
                    cash.text = "Cash: $" + levelCash.ToString();
                    objective1.text = "Pick a lost package from a shop.";
                    objective2.text = "Inform to the Security Department.";
                    objective3.text = "Deliver package to the owner in parking area.";
                    break;
                case 9:
                    levelNumber.text = (index + 1).ToString();
                    levelTime = 300;
                    levelCash = 320;
                    time.text = "Time: " + levelTime.ToString();
                    cash.text = "Cash: $" + levelCash.ToString();
                    objective1.text = "At the end of day, Pick a woman from shop.";
                    objective2.text = "Drop her to parking area, she forgot her bag in shop.";
                    objective3.text = "Now collect her bag and deliver her bag in parking.";
                    break;

            }
            
            // These reach GamePlayController through the static GameConstants. There,
            // currentLevelTime becomes the story-mode countdown.
            GameConstants.currentLevelCash = levelCash;
            GameConstants.currentLevelTime = levelTime;

            NextToLevelInfo();
        }


    }

    //Button Event for Loading
    public void LoadLevel()
    {
        // GamePlayController.Awake reads this to activate levels[level].
        PlayerPrefs.SetInt("Current Level",level);
        sound();
        isLoading = true;
        loadingImage.SetActive(true);
        // Forced to story mode because this button starts the specific level chosen in the list.
        GameConstants.IsFreeMode = false;
    }

    //Btn Event to Next Info
    void NextToLevelInfo()
    {
        sound();
        GameConstants.IsFreeMode = false;
        levelInformation.SetActive(true);
    }
    public void StoryModeBtnClick()
    {
        sound();
        GameConstants.IsFreeMode = false;
        modeNextBtn.SetActive(true);

    }
    public void ChallengeModeBtnClick()
    {
        modeNextBtn.SetActive(true);

        sound();
        GameConstants.IsFreeMode = true;

    }
    /// <summary>
    /// Free mode skips the level list and starts loading at once. Story mode opens the list and
    /// runs unlockLevels again.
    /// </summary>
    public void ModeNextBtn()
    {
        if (GameConstants.IsFreeMode)
        {
            loadingImage.SetActive(true);
            isLoading = true;
            
        }
        else
        {
            levelSelection.SetActive(true);
            unlockLevels();

        }
        sound();
    }
    public void BackBtnClick()
    {
        sound();
        SceneManager.LoadScene("Main Menu");
    }
    //Unlocking levels
    void unlockLevels()
    {
        print(highestLevel);
        // The bound is inclusive: highestLevel 0 unlocks only the first level, and 4 unlocks five.
        // locks needs at least highestLevel + 1 entries.
        for (int i = 0; i <= highestLevel; i++)
        {
            locks[i].SetActive(false);
        }
    }
    /// <summary>
    /// scaleButtons first shrinks all three vehicle buttons and hides every preview; then the
    /// chosen one is enlarged to 0.85 and its info and preview are shown. Vehicle 1 has no price.
    /// Vehicles 2 and 3 show a buy button priced at 1000 or 2000 while their "car 2" or "car 3" key
    /// is 0.
    /// </summary>
    public void vahicalClickBtn(int ind = 1)
    {
        sound();
        if (ind == 1)
        {
            buyBtn.SetActive(false);
            scaleButtons();
            info1.SetActive(true);
            car1.SetActive(true);
            vahicle1.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            GameConstants.carIndex = ind;
        }
        else if (ind == 2)
        {
            if (PlayerPrefs.GetInt("car 2") == 0)
            {
                requiredAmount = 1000;
                requiredCash.text = "BUY : $" + requiredAmount.ToString();
                buyBtn.SetActive(true);
            }
            else
            {
                // The vehicle is already owned, so its lock overlay is hidden.
                l1.SetActive(false);
                buyBtn.SetActive(false);
            }

            scaleButtons();
            info2.SetActive(true);
            car2.SetActive(true);
            
            vahicle2.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            GameConstants.carIndex = ind;

        }
        else if (ind == 3)
        {
            if (PlayerPrefs.GetInt("car 3") == 0)
            {
                buyBtn.SetActive(true);
                requiredAmount = 2000;
                requiredCash.text = "BUY : $" + requiredAmount.ToString();
            }
            else
            {
                l2.SetActive(false);
                buyBtn.SetActive(false);
            }
            scaleButtons();
            info3.SetActive(true);
            car3.SetActive(true);
            vahicle3.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            GameConstants.carIndex = ind;

        }
            // Kept locally so buyCar knows which vehicle and "car N" key to use.
            carIndex = ind;
    }
    /// <summary>
    /// Buys the vehicle shown last at the price shown last. Example: totalAmount 1500 buying car 2
    /// at 1000 leaves 500, which is saved and written to disk. Without enough cash, the earned-cash
    /// animation plays and NotHaveCash shows for 3 seconds. carIndex 1 does nothing.
    /// </summary>
    public void buyCar()
    {
        if (carIndex == 2)
        {
            if (totalAmount >= requiredAmount)
            {
                PlayerPrefs.SetInt("car 2",1);
                buyBtn.SetActive(false);
                totalAmount -= requiredAmount;
                totalCash.text = totalAmount.ToString();
                PlayerPrefs.SetInt("totalAmount", totalAmount);
                PlayerPrefs.SetInt("car 2", 1);
                PlayerPrefs.Save();
                l1.SetActive(false);
            }
            else
            {
                earnedCash.GetComponent<Animator>().SetBool("playAnimation", true);
                // Invoke looks up the method by its name string, so renaming stopAnimation would
                // stop this reset from running.
                Invoke("stopAnimation", 3f);
                NotHaveCash.SetActive(true);
            }
        }
        else if (carIndex == 3)
        {
            if (totalAmount >= requiredAmount)
            {
                PlayerPrefs.SetInt("car 3", 1);
                buyBtn.SetActive(false);
                totalAmount -= requiredAmount;
                totalCash.text = totalAmount.ToString();
                PlayerPrefs.SetInt("totalAmount", totalAmount);
                PlayerPrefs.SetInt("car 3", 1);
                l2.SetActive(false);
                PlayerPrefs.Save();
            }
            else
            {
                earnedCash.GetComponent<Animator>().SetBool("playAnimation", true);
                Invoke("stopAnimation", 3f);
                NotHaveCash.SetActive(true);
            }
        }
    }
    public void TextureSelection(int texture = 1)
    {
        sound();
        // Stored in static GameConstants so it lasts past this scene.
        GameConstants.carTexture = texture;
    }

    //Sound Function
    public void sound()
    {
        clickSound.GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Puts all three vehicle buttons back to the unselected scale and hides every info panel and
    /// preview, so only the vehicle picked in vahicalClickBtn looks selected.
    /// </summary>
    void scaleButtons()
    {
        vahicle1.transform.localScale = new Vector3(0.5875f, 0.5875f, 0.5875f);
        vahicle2.transform.localScale = new Vector3(0.5875f, 0.5875f, 0.5875f);
        vahicle3.transform.localScale = new Vector3(0.5875f, 0.5875f, 0.5875f);
        info1.SetActive(false);
        info2.SetActive(false);
        info3.SetActive(false);
        car1.SetActive(false);
        car2.SetActive(false);
        car3.SetActive(false);

    }
    void stopAnimation()
    {
        earnedCash.GetComponent<Animator>().SetBool("playAnimation", false);
        NotHaveCash.SetActive(false);
    }
    void hideAllImages()
    {
        for (int i = 0; i < levelImages.Length; i++)
        {
            levelImages[i].SetActive(false);
        }        
    }
}
