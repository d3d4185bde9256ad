/*
 * Runs a taxi-style driving game in two modes, chosen by the shared GameConstants.IsFreeMode flag:
 * scripted story levels picked by a saved level index, and a free mode that draws random pickup
 * and drop-off points. Start spawns the first passenger and aims DirectionArrow at it. From then
 * on, collisions with objects tagged "point", "destination" and "Final" move the ride forward, and
 * passengerPicked, which is public, switches the target to the drop-off. Update runs the free-mode
 * customer countdown and the waiting passenger's look-at-car animation. Rewards add to a cash
 * total saved in PlayerPrefs, and screen fades swap scene objects per level according to the child
 * counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PopulationEngine;
using DG.Tweening;


public class GamePlay : MonoBehaviour
{
    public bool isExist;
    public GameObject GameController;
    public GameObject activePassenger;
    public GameObject fadeImage, dropPassengerSpawnPoint, femaleWithBag, dropedFemaleWithBag;
    public GameObject thisImage;
    public GameObject bag1, bag2;
    public GameObject kidWithMama, kid;
    public GameObject dummyBoxesAtParking, family, family2, belonging, actualBelonging, dummyBelonging, parkingText, insKid;
    public GameObject  tAmount, cAmount;

    /// <summary>
    /// points are the free-mode spots indexed by sp and ep. passengers are prefabs indexed by rand
    /// or by level, and sittedPassengers are the riders shown inside the car, indexed by
    /// GameConstants.passengerIndex. Each levels entry is a root whose child 0 is the pickup spot,
    /// whose child 1 is shown on pickup, and whose later children are shown in turn through the
    /// child counter.
    /// </summary>
    public GameObject[] points, passengers, sittedPassengers, dropPassengers, levels, boxes , dropedBoxes;

    private bool startIncrement, passengerWaiting = true;
    /// <summary>
    /// sp and ep index points for the current pickup and drop-off. preSp and preEp keep the
    /// previous pair so that generateStartPoint can reject any new pair that reuses one of those
    /// points.
    /// </summary>
    private int rand,sp, ep, preSp, preEp;
    /// <summary>
    /// customerTime is the whole seconds left on the free-mode countdown, truncated from tempTime.
    /// It feeds the bonus in giveReward and the UpdateTime call on delivery.
    /// </summary>
    private int customerTime,totalRides,totalEarned;
    /// <summary>
    /// tempTime is the countdown in seconds. It is overwritten with a random 70 to 99 in
    /// passengerPicked before the countdown is switched on.
    /// </summary>
    private float tempTime;
    private float randSValue,randEValue,currentGameTime;
    private float distance;
    private int level;
    /// <summary>
    /// child is the index of the next child of levels[level] to reveal. It starts at 2 because
    /// child 0 is the pickup and child 1 is the first target.
    /// </summary>
    private int child;
    private float rewardAmount, totalAmount;
    private float  currentRideAmount,j;
    private float avgEarned;
    private int[] totalAmountInts = new int[7];

    public Text customerTimer;
    public Text totalAmountText,thisRideAmountText;
    public Text totalRidesSum, TotalEarnedSum, AvgEarnedSum;

    public Text[] AmountInts;
    void Awake()
    {
        // Read in Awake so that Start's switch already has the level. It defaults to 0 when the
        // key has never been saved.
        level = PlayerPrefs.GetInt("Current Level", 0);
    }
    void Start()
    {
       
        GameConstants.IsToPick = false;


        // Story levels 0 to 4 spawn a passenger prefab under their level's child 0 and record
        // which seated rider matches it. Levels above 4 spawn nobody here, which is why Update's
        // look-at-car check leaves them out.
        switch (level)
        {
            case 0:

                Instantiate(passengers[1], levels[level].transform.GetChild(0).transform);
                passengers[1].transform.localPosition = new Vector3(0, 0, 0);
                passengers[1].transform.Rotate(0, 0, 0);
                // activePassenger is found by tag, so it is whichever object tagged "Passengers"
                // the search returns first.
                activePassenger = GameObject.FindGameObjectWithTag("Passengers");
                GameConstants.passengerIndex = 2;
             
                break;
            case 1:

                Instantiate(passengers[1], levels[level].transform.GetChild(0).transform);
                passengers[1].transform.localPosition = new Vector3(0, 0, 0);
                passengers[1].transform.Rotate(0, 0, 0);
                activePassenger = GameObject.FindGameObjectWithTag("Passengers");
                GameConstants.passengerIndex = 2;
               
                break;
            case 2:

                Instantiate(passengers[2], levels[level].transform.GetChild(0).transform);
                passengers[2].transform.localPosition = new Vector3(0, 0, 0);
                passengers[2].transform.Rotate(0, 0, 0);
                activePassenger = GameObject.FindGameObjectWithTag("Passengers");
                GameConstants.passengerIndex = 1;
               
                break;
            case 3:

                Instantiate(passengers[1], levels[level].transform.GetChild(0).transform);
                passengers[1].transform.localPosition = new Vector3(0, 0, 0);
                passengers[1].transform.Rotate(0, 0, 0);
                activePassenger = GameObject.FindGameObjectWithTag("Passengers");
                // Level 3 finds its "belonging" object by name and hides it at start.
                belonging = GameObject.Find("belonging").gameObject;
                belonging.SetActive(false);
                GameConstants.passengerIndex = 2;
              
                break;
            case 4:

                Instantiate(passengers[0], levels[level].transform.GetChild(0).transform);
                passengers[0].transform.localPosition = new Vector3(0, 0, 0);
                passengers[0].transform.Rotate(0, 0, 0);
                activePassenger = GameObject.FindGameObjectWithTag("Passengers");
                GameConstants.passengerIndex = 0;
                
                break;
        
        }

        // The arrow starts on the level's pickup spot in both modes. In free mode,
        // generateStartPoint below immediately retargets it to points[sp].
        DirectionArrow.arrow.target = levels[level].transform.GetChild(0).transform;
        dropPassengerSpawnPoint = GameObject.Find("dropPassengerSpawnPoint").gameObject;
        dropedFemaleWithBag.SetActive(false);


        // Levels 6, 8 and 9 look up their belonging objects, and the "belonging (2)" copy starts
        // hidden. FadeImage later toggles these at set values of child.
        if(level == 6 || level == 8 || level == 9)
        {
            belonging = GameObject.Find("belonging").gameObject;
            dummyBelonging = GameObject.Find("belonging (2)").gameObject;
            dummyBelonging.SetActive(false);
        }

        // Saved cash is an int in PlayerPrefs but is held as a float so that fares and bonuses can
        // be added to it.
        totalAmount = PlayerPrefs.GetInt("totalAmount", 0);

        
        // In story mode the ride's fare is fixed per level by currentLevelCash. In free mode the
        // first ride is generated now and its fare is set later, when the passenger is picked.
        if (!GameConstants.IsFreeMode)
        {
           
            currentRideAmount = GameConstants.currentLevelCash;

        }
        else
        {
            generateStartPoint();
            currentRideAmount = 0;
        }

        

        totalAmountText.text = "$" + totalAmount.ToString();
        thisRideAmountText.text = currentRideAmount.ToString();

        rewardAmount = 0;
       
       
        totalEarned = 0;
        totalRides = 0;
        avgEarned = 0;

        preEp = 0;
        preSp = 0;
        child = 2;
        // This value matters only until passengerPicked replaces it, since the countdown does not
        // run before then.
        tempTime = 50;
    }

    // Update is called once per frame
    void Update()
    {
       
        if (GameConstants.IsFreeMode)
        {
            if (!GameConstants.IsTimerStop)
            {
                if (GameConstants.IsCustomerTimerStart)
                {
                    if (tempTime > 0)
                    {
                        // Minutes and seconds are taken before the decrement. For example,
                        // tempTime 75.4 gives 1 minute and 15 seconds.
                        int minutes = Mathf.FloorToInt(tempTime / 60);
                        int seconds = Mathf.FloorToInt(tempTime - minutes * 60);

                        tempTime -= Time.deltaTime;
                        // The cast truncates, so 74.9 becomes 74. This truncated value is what the
                        // reward bonus uses.
                        customerTime = (int)tempTime;

                        customerTimer.text = string.Format("{00:00}:{1:00}", minutes, seconds);
                    }
                    else
                    {
                        // On timeout the drop-off is retagged from "destination" back to "point",
                        // so reaching it no longer completes the ride.
                        points[ep].tag = "point";


                        // The car is frozen while the passenger leaves. spawnDropPassenger
                        // re-enables physics one second later.
                        GetComponent<Rigidbody>().isKinematic = true;
                        sittedPassengers[GameConstants.passengerIndex].SetActive(false);
                        
                        customerTimer.text = "00";

                        GameObject dropPassenger = Instantiate(dropPassengers[GameConstants.passengerIndex], dropPassengerSpawnPoint.transform);
                        passengers[rand].transform.localPosition = new Vector3(0, 0, 0);
                        dropPassenger.transform.Rotate(0, 60, 0);
                        Invoke("spawnDropPassenger", 1.0f);
                     
                        GameConstants.IsCustomerTimerStart = false;

                        // No reward is given on timeout, and the next pickup is drawn at once.
                        generateStartPoint();
                    }
                   
                }
                else
                {
                    // While a passenger waits, their animator flag turns on inside 20 units of the
                    // pickup point and turns off beyond it.
                    distance = Vector3.Distance(points[sp].transform.position, this.gameObject.transform.position);
                    if(distance < 20)
                    {
                        activePassenger.GetComponent<Animator>().SetBool("isLookingCar", true);
                    }
                    else
                    {
                        activePassenger.GetComponent<Animator>().SetBool("isLookingCar", false);
                    }
                }
               
                // The ride statistics are refreshed every frame while the timer is not stopped.
                totalRidesSum.text = totalRides.ToString();
                TotalEarnedSum.text = totalEarned.ToString();
                AvgEarnedSum.text = avgEarned.ToString();

            }
           
        }

        else
        {
            if (!GameConstants.IsTimerStop)
            {
                // In story mode the flag is only ever set to true here, never reset, and only for
                // levels that spawned a passenger in Start.
                distance = Vector3.Distance(levels[level].transform.GetChild(0).transform.position, this.gameObject.transform.position);
                if (distance < 20 && level != 5 && level != 6 && level != 8 && level != 7 && level != 9)
                {
                    activePassenger.GetComponent<Animator>().SetBool("isLookingCar", true);
                }
            }
        }
       
    }

  

    /// <summary>
    /// Handles three tags. "point" reveals the next level child, "destination" ends a leg or a
    /// free-mode ride, and "Final" ends the level.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        
        if (other.gameObject.CompareTag("point"))
        {
           
            StartFadingInOut();
            // child is not advanced in this branch, so the child revealed here is the one the
            // previous branch left pointing.
            levels[level].transform.GetChild(child).gameObject.SetActive(true);
            DirectionArrow.arrow.target = levels[level].transform.GetChild(child).gameObject.transform;
            other.gameObject.SetActive(false);
            
        }
        else if (other.gameObject.CompareTag("destination"))
        {
          
            // The car is frozen first. Each branch below, or a delayed spawnDropPassenger, fade or
            // level end, decides when and whether it moves again.
            GetComponent<Rigidbody>().isKinematic = true;
           


            other.gameObject.SetActive(false);
            

            if (GameConstants.IsFreeMode)
            {
               
                other.gameObject.SetActive(false);
                sittedPassengers[GameConstants.passengerIndex].SetActive(false);
                GameObject dropPassenger = Instantiate(dropPassengers[GameConstants.passengerIndex], dropPassengerSpawnPoint.transform.position, dropPassengerSpawnPoint.transform.rotation);
               
                GameConstants.IsCustomerTimerStart = false;

                // Counted before giveReward runs, so the first delivery divides the earnings by 1.
                totalRides++;

                // Undoes the "destination" tag set in passengerPicked. generateStartPoint below
                // then hides all points anyway.
                other.gameObject.tag = "point";

                customerTimer.text = "00";
                // The controller receives the whole seconds that were left on this customer's
                // countdown.
                GameController.GetComponent<GamePlayController>().UpdateTime(customerTime);


                passengers[rand].transform.localPosition = new Vector3(0, 0, 0);
                dropPassenger.transform.Rotate(0, 60, 0);
                giveReward();

                // Physics is restored three seconds after drop-off.
                Invoke("spawnDropPassenger", 3.0f);
                generateStartPoint();
            }

            else
            {
                // Levels 0 and 3 end here with a reward. Levels 1, 2 and 4 drop the passenger and
                // reveal the next child. Levels 5, 6, 8 and 9 fade and reveal a child without a
                // drop-off.
                if (level == 0)
                {
                    other.gameObject.SetActive(false);
                    sittedPassengers[GameConstants.passengerIndex].SetActive(false);
                    Instantiate(dropPassengers[GameConstants.passengerIndex], dropPassengerSpawnPoint.transform.position, dropPassengerSpawnPoint.transform.rotation);
                    GameObject.Find("IndicationArrow").gameObject.SetActive(false);
                    giveReward();
                    Invoke("LevelComplete", 3.0f);
                }
                else if (level == 1)
                {
                    other.gameObject.SetActive(false);
                    sittedPassengers[GameConstants.passengerIndex].SetActive(false);
                    Instantiate(dropPassengers[GameConstants.passengerIndex], dropPassengerSpawnPoint.transform.position, dropPassengerSpawnPoint.transform.rotation);
                    // The fade starts three seconds later. After it darkens, FadeImage's level-1
                    // branch hides the kid instance and the "Droped" object and reseats the
                    // passenger.
                    Invoke("StartFadingInOut", 3.0f);
                    levels[level].transform.GetChild(child).gameObject.SetActive(true);
                    insKid = Instantiate(kid, kidWithMama.transform.position, kidWithMama.transform.rotation);
                    DirectionArrow.arrow.target = GameObject.Find("points").gameObject.transform;
                }
                else if (level == 2)
                {
                    other.gameObject.SetActive(false);
                    sittedPassengers[GameConstants.passengerIndex].SetActive(false);
                    Instantiate(dropPassengers[GameConstants.passengerIndex], dropPassengerSpawnPoint.transform.position, dropPassengerSpawnPoint.transform.rotation);
                    levels[level].transform.GetChild(child).gameObject.SetActive(true);
                    // Level 2 restores physics at once, with no fade.
                    GetComponent<Rigidbody>().isKinematic = false;
                    DirectionArrow.arrow.target = GameObject.Find("points").gameObject.transform;
                }
              
                else if (level == 3)
                {
                    other.gameObject.SetActive(false);
                    sittedPassengers[GameConstants.passengerIndex].SetActive(false);
                    Instantiate(dropPassengers[GameConstants.passengerIndex], dropPassengerSpawnPoint.transform.position, dropPassengerSpawnPoint.transform.rotation);
                    GameObject.Find("IndicationArrow").gameObject.SetActive(false);
                    giveReward();
                    Invoke("LevelComplete", 3.0f);
                }
                else if (level == 4)
                {
                    other.gameObject.SetActive(false);
                    sittedPassengers[GameConstants.passengerIndex].SetActive(false);
                    Instantiate(dropPassengers[GameConstants.passengerIndex], dropPassengerSpawnPoint.transform.position, dropPassengerSpawnPoint.transform.rotation);
                    levels[level].transform.GetChild(child).gameObject.SetActive(true);                  
                    // Level 4 reveals the child and then advances, so the next "point" contact
                    // reveals the following child.
                    child++;
                    Invoke("StartFadingInOut", 3.0f);
                    DirectionArrow.arrow.target = GameObject.Find("points").gameObject.transform;
                }
                else if (level == 5)
                {
                    other.gameObject.SetActive(false);
                    StartFadingInOut();
                    levels[level].transform.GetChild(child).gameObject.SetActive(true);
                    DirectionArrow.arrow.target = GameObject.Find("points").gameObject.transform;
                    // Level 5 reveals and then advances. Levels 6, 8 and 9 advance first and
                    // reveal the new index, so each uses a different child offset.
                    child++;
                }
                else if (level == 6)
                {
                    other.gameObject.SetActive(false);
                    // FadeImage reads child only after its three-second fade-in loop, so it sees
                    // the value incremented on the next line.
                    StartFadingInOut();
                    child++;
                    levels[level].transform.GetChild(child).gameObject.SetActive(true);
                    DirectionArrow.arrow.target = GameObject.Find("points").gameObject.transform;
                }
                else if (level == 8)
                {
                    other.gameObject.SetActive(false);
                    StartFadingInOut();
                    child++;
                    levels[level].transform.GetChild(child).gameObject.SetActive(true);
                    DirectionArrow.arrow.target = GameObject.Find("points").gameObject.transform;
                }
                else if (level == 9)
                {
                    other.gameObject.SetActive(false);
                    StartFadingInOut();
                    child++;
                    levels[level].transform.GetChild(child).gameObject.SetActive(true);
                    DirectionArrow.arrow.target = GameObject.Find("points").gameObject.transform;
                }
            }
               
        }
        else if (other.gameObject.CompareTag("Final"))
        {
            other.gameObject.SetActive(false);
            GetComponent<Rigidbody>().isKinematic = true;




            sittedPassengers[GameConstants.passengerIndex].SetActive(false);
            
            // In story mode this adds the level's fixed cash to the saved total.
            giveReward();


            if (level == 1)
            {
               
                Invoke("LevelComplete", 3.0f);

                insKid = Instantiate(kid, kidWithMama.transform.position, kidWithMama.transform.rotation);
                Instantiate(dropPassengers[GameConstants.passengerIndex], dropPassengerSpawnPoint.transform.position, dropPassengerSpawnPoint.transform.rotation);
               
            }
            else if (level == 2)
            {
                
                StartFadingInOut();
               
                // LevelComplete is delayed six seconds, which leaves time for the fade started on
                // the line above.
                Invoke("LevelComplete", 6f);
            }
            else if (level == 4)
            {
                Invoke("LevelComplete", 3.0f);
                Instantiate(dropPassengers[GameConstants.passengerIndex], dropPassengerSpawnPoint.transform.position, dropPassengerSpawnPoint.transform.rotation);
            }
            else if (level == 5)
            {
                StartFadingInOut();
                child++;
                Invoke("LevelComplete", 6f);
            }
            else if (level == 6)
            {
                StartFadingInOut();
                child++;
                Invoke("LevelComplete", 6f);
               
            }
            else if (level == 7)
            {
                StartFadingInOut();
                child++;
                    Invoke("LevelComplete", 6f);
            }
            else if (level == 8)
            {
                StartFadingInOut();
                child++;
               
                    Invoke("LevelComplete", 6f);
            }
            else if (level == 9)
            {
                StartFadingInOut();
                child++;
               
                    Invoke("LevelComplete", 6f);
            }
            // GameObject.Find returns only active objects, so the arrow must still be active when
            // this runs.
            GameObject.Find("IndicationArrow").gameObject.SetActive(false);

        }
    }
   

    /// <summary>
    /// Called when a passenger boards. In free mode it rolls a fare and a time limit and arms the
    /// drop-off. In story mode it reveals the level's child 1.
    /// </summary>
    public void passengerPicked()
    {
        if (GameConstants.IsFreeMode)
        {
            // The int overload of Random.Range excludes its upper bound, so fares run from 50 to
            // 199.
            currentRideAmount = Random.Range(50, 200);

            thisRideAmountText.text = currentRideAmount.ToString();
            passengerWaiting = false;
            points[sp].SetActive(false);

            points[ep].SetActive(true);
            DirectionArrow.arrow.target = points[ep].transform;

            // The limit is 70 to 99 seconds. The countdown only runs once IsCustomerTimerStart is
            // true.
            tempTime = Random.Range(70,100);
            GameConstants.IsCustomerTimerStart = true;
            points[ep].tag = "destination";
            // The collider is re-enabled because this point may have had it switched off on an
            // earlier turn as a pickup.
            points[ep].GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            levels[level].transform.GetChild(1).gameObject.SetActive(true);
            DirectionArrow.arrow.target = levels[level].transform.GetChild(1).gameObject.transform;
        }

        sittedPassengers[GameConstants.passengerIndex].SetActive(false);
        // Physics is restored so that the car can drive to the drop-off.
        GetComponent<Rigidbody>().isKinematic = false;
    }

    /// <summary>
    /// Draws a pickup and a drop-off. A pair is rejected if the two points are identical, closer
    /// than 50 units, or share either point with the previous pair, and the method then tries again
    /// by calling itself. For example, if the previous pair was 3 and 7, drawing sp = 7 is
    /// rejected.
    /// </summary>
    void generateStartPoint()
    {
        
        
        sp = Random.Range(0, points.Length);
        ep = Random.Range(0, points.Length);


        if (sp == ep || Vector3.Distance(points[sp].transform.position, points[ep].transform.position) < 50 || sp == preSp || ep == preEp || sp == preEp || ep == preSp)
        {
            generateStartPoint();
        }
        else
        {
            preSp = sp;
            preEp = ep;

            // Every point is hidden first, so only the new pickup is visible.
            hideAllpoints();
            points[sp].SetActive(true);
            print(sp + " " + ep);

            DirectionArrow.arrow.target = points[sp].transform;
            // The pickup's collider is switched off, so driving onto it does not fire
            // OnCollisionEnter.
            points[sp].GetComponent<BoxCollider>().enabled = false;

            spawnPassenger();
        }

      
        

    }

    void spawnPassenger()
    {
        // Picks one of four passenger prefabs (0 to 3), so passengers needs at least four entries.
        rand = Random.Range(0, 4);
        Instantiate(passengers[rand], points[sp].transform);
        passengers[rand].transform.localPosition = new Vector3(0, 0, 0);
        passengers[rand].transform.Rotate(0, 0, 0);
        activePassenger = GameObject.FindGameObjectWithTag("Passengers");
    }
    /// <summary>
    /// Deactivates every entry of points. generateStartPoint calls it before showing the new
    /// pickup.
    /// </summary>
    void hideAllpoints()
    {
        for (int i = 0; i < points.Length; i++)
        {
            points[i].SetActive(false);
        }
    }
    /// <summary>
    /// Only restores physics. It is invoked by name after a delay, once a drop-off or timeout is
    /// done.
    /// </summary>
    void spawnDropPassenger()
    {
      
        GetComponent<Rigidbody>().isKinematic = false;
    }

    /// <summary>
    /// Adds this ride's earnings to the saved cash. For example, in free mode a 120 fare with 30
    /// seconds left gives a bonus of 60, taking 1000 to 1180.
    /// </summary>
    void giveReward()
    {


        float bonusAmount;
        // The previous total is truncated to an int, matching what PlayerPrefs stores.
        int prevAmount = (int)totalAmount;
        int newAmount;


        if (GameConstants.IsFreeMode)
        {
            bonusAmount = customerTime * 2;

            totalAmount = totalAmount + currentRideAmount + bonusAmount;
            newAmount = (int)totalAmount;
            thisRideAmountText.text = "00";

            // Only what this run's rides earned, not the cash saved before it.
            totalEarned += newAmount - prevAmount;
            // It relies on totalRides having been incremented before this call.
            avgEarned = (float)totalEarned / totalRides;

         
        }
        else
        {
          
            // In story mode totalAmount itself is not updated. The new total exists only in
            // newAmount and in the saved value.
            newAmount = (int)(totalAmount + GameConstants.currentLevelCash);
           

        }

        // CashManager receives both the new and the previous total.
        totalAmountText.GetComponent<CashManager>().GoForReward(newAmount, prevAmount);


        // Saved under the same key that Start reads.
        PlayerPrefs.SetInt("totalAmount", newAmount);

    }

   

    /// <summary>
    /// Hides all four seated riders, so sittedPassengers needs at least four entries. It then sets
    /// the shared completion flag.
    /// </summary>
    void LevelComplete()
    {

        sittedPassengers[0].SetActive(false);
        sittedPassengers[1].SetActive(false);
        sittedPassengers[2].SetActive(false);
        sittedPassengers[3].SetActive(false);

        GameConstants.IsLevelCompleted = true;
    }

    /// <summary>
    /// Does the same cleanup as LevelComplete but sets the failure flag instead.
    /// </summary>
    void LevelFailed()
    {
        sittedPassengers[0].SetActive(false);
        sittedPassengers[1].SetActive(false);
        sittedPassengers[2].SetActive(false);
        sittedPassengers[3].SetActive(false);

        GameConstants.IsLevelFailed = true;
    }

    /// <summary>
    /// With fadeAway true, the alpha runs from 3 down to 0. With false, it runs from 0 up to 3 and
    /// then applies per-level scene swaps while the screen is dark. Alpha values above 1 render as
    /// fully opaque, so each visible fade takes about one second.
    /// </summary>
    IEnumerator FadeImage(bool fadeAway)
    {

        if (fadeAway)
        {


            for (float i = 3f; i >= 0; i -= Time.deltaTime)
            {
                // set color with i as alpha
                fadeImage.GetComponent<Image>().color = new Color(0, 0, 0, i);
                // Near the end of the fade-out, physics is restored and the overlay is hidden. The
                // coroutine keeps running because it belongs to this component and not to the
                // overlay.
                if (i < 0.1f)
                {
                    GetComponent<Rigidbody>().isKinematic = false  ;

                    fadeImage.SetActive(false);
                }
                yield return null;
            }
        }

        else
        {

            for (float i = 0; i <= 3f; i += Time.deltaTime)
            {

                // set color with i as alpha
                fadeImage.GetComponent<Image>().color = new Color(0, 0, 0, i);
                yield return null;
            }
            // The level branches below run only after the fade-in loop, when the screen is black,
            // so the swaps happen unseen.
            if(level == 1)
            {
                insKid.SetActive(false);
                GameObject.FindGameObjectWithTag("Droped").SetActive(false);
                sittedPassengers[GameConstants.passengerIndex].SetActive(true);
            }
            else if (level == 3)
            {
                GameObject.FindGameObjectWithTag("Droped").SetActive(false);
                sittedPassengers[GameConstants.passengerIndex].SetActive(true);
            }
            else if (level == 4)
            {
                GameObject.FindGameObjectWithTag("Droped").SetActive(false);
                sittedPassengers[GameConstants.passengerIndex].SetActive(true);
            }
            else if (level == 5)
            {
                // At child 2 the boxes move from the parking area into the car and child advances.
                // At 4, 5 and 6 one pair of boxes is unloaded into each dropedBoxes slot.
                if (child == 2)
                {
                    dummyBoxesAtParking.SetActive(false);
                    boxes[0].SetActive(true);
                    boxes[1].SetActive(true);
                    boxes[2].SetActive(true);
                    boxes[3].SetActive(true);
                    boxes[4].SetActive(true);
                    boxes[5].SetActive(true);
                    child++;
                }
                else if (child == 4)
                {
                    boxes[0].SetActive(false);
                    boxes[1].SetActive(false);
                    dropedBoxes[0].SetActive(true);
                }
                else if (child == 5)
                {
                    boxes[2].SetActive(false);
                    boxes[3].SetActive(false);
                    dropedBoxes[1].SetActive(true);
                }
                else if (child == 6)
                {
                    boxes[4].SetActive(false);
                    boxes[5].SetActive(false);
                    dropedBoxes[2].SetActive(true);
                }
                print("make boxes active true in car and false in parking areA");
            }
            else if (level == 6)
            {
                print("child" + child);
                // At child 2 the visible belonging is replaced by actualBelonging. At 3 that is
                // swapped for the dummy copy.
                if (child == 2)
                {
                    belonging.SetActive(false);
                    actualBelonging.SetActive(true);
                }
                else if (child == 3)
                {
                    actualBelonging.SetActive(false);
                    dummyBelonging.SetActive(true);
                }
            }
            else if (level == 7)
            {
                print("child" + child);
                // At child 2 the waiting family becomes seated riders 0 to 2. At 3 the riders are
                // hidden and family2 is shown and unparented.
                if (child == 2)
                {
                    family.SetActive(false);
                    sittedPassengers[0].SetActive(true);
                    sittedPassengers[1].SetActive(true);
                    sittedPassengers[2].SetActive(true);
                }
                else if (child == 3)
                {
                    sittedPassengers[0].SetActive(false);
                    sittedPassengers[1].SetActive(false);
                    sittedPassengers[2].SetActive(false);
                    family2.SetActive(true);
                    family2.transform.parent = null;
                    family2.transform.parent = null;
                }
            }
            else if (level == 8)
            {
                print("child" + child);
                if (child == 2)
                {
                    belonging.SetActive(false);
                    actualBelonging.SetActive(true);
                }
                else if (child == 4)
                {
                    actualBelonging.SetActive(false);
                    dummyBelonging.SetActive(true);
                }
            }
            else if (level == 9)
            {
                print("child" + child);
                // Level 9 steps through boarding and dropping the woman with the bag (children 2
                // and 3), then loading and unloading the bags (children 4 and 5).
                if (child == 2)
                {
                    femaleWithBag.SetActive(false);
                    sittedPassengers[2].SetActive(true);
                }
                else if (child == 3)
                {
                    dropedFemaleWithBag.SetActive(true);
                    sittedPassengers[2].SetActive(false);
                }
                else if(child == 4)
                {
                    belonging.SetActive(false);
                    bag1.SetActive(true);
                    bag2.SetActive(true);
                }
                else if (child == 5)
                {
                    dummyBelonging.SetActive(true);
                    bag1.SetActive(false);
                    bag2.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Invoked by name from StartFadingInOut and starts the fade-out.
    /// </summary>
    void fade()
    {
        StartCoroutine(FadeImage(true));
    }
    /// <summary>
    /// Shows the overlay, starts fading to black, and starts the fade-out two seconds later. For
    /// about a second both coroutines write the overlay's colour.
    /// </summary>
    void StartFadingInOut()
    {
        fadeImage.SetActive(true);
        StartCoroutine(FadeImage(false));
        Invoke("fade",2.0f);
       
    }
}
