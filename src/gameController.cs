using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Runs one round: fills the object pools, drives the spawn and score coroutines, and handles
/// pause, tutorial, game over and the ad continue. isGameOver and adsWatched are static and read
/// every frame in Update, so setting either from anywhere acts on the next frame.
/// </summary>
public class gameController : MonoBehaviour
{

    [SerializeField]                    //Varaibles for creating the lists of objects and serializing them  
    List<GameObject> missile;
    [SerializeField]
    List<GameObject> rocks;
    [SerializeField]
    List<GameObject> powerUps;
    [SerializeField]
    List<GameObject> boats;
    [SerializeField]
    List<GameObject> clouds;
    [SerializeField]
    Text money;
    [SerializeField]
    GameObject gameOverPanel;
    [SerializeField]
    Text score;
    [SerializeField]
    Text endScore;
    [SerializeField]
    Text bestScore;

    List<GameObject> actualRocks = new List<GameObject>();      //creating the lists for storing the instantiated transforms  
    List<Transform> points = new List<Transform>();
    List<GameObject> missileArray = new List<GameObject>();
    List<GameObject> powerUpsArray = new List<GameObject>();
    List<Transform> boatMissiles = new List<Transform>();
    Transform cloudPoints;

    [SerializeField]            //panel for game   
    GameObject adsPanel;
    [SerializeField]
    GameObject fadeOut;         //variables for transitions  
    [SerializeField]
    AudioSource sound;          //sound
    [SerializeField]
    GameObject pausePanel;      //panels for game  


    float instantiateTimer;     //variables for handling game mechanics features  
    int cloudIndex;
    int rockIndex;
    int powerUpsIndex;
    int scoreValue;
    int missileIndex;


    bool isLocked;
    rocks currentRock;
    rocks currentPowerUp;
    rocks currentCloud;

    GameObject popUp;
    Missile currentMissile;
    public static bool isGameOver;          //variables for handling game over situation
    bool isTutorialOn;

    [SerializeField]
    GameObject tutorialCanvas;
    int tutorialIndex;

    bool adsOption;
    public static bool adsWatched;
    /// <summary>
    /// The saved "activeBoat" index picks the boat to show and must be below boats.Count. This runs
    /// before Start, so the boat is already active when Start finds it by the "boat" tag.
    /// </summary>
    void Awake()  // used to set the boat up when the game start    
    {
        int active = PlayerPrefs.GetInt("activeBoat", 0);
        boats[active].SetActive(true);
    }
    void Start()        //for containing the programming logic  
    {
        adsWatched = false;
        adsOption = true;
        score.text = 0.ToString();      //creating the score on the display  
        isLocked = false;
        isGameOver = false;
        // Normal play speed is 1.75x; play(), the end of the tutorial and continueAllowed all
        // restore this same value.
        Time.timeScale = 1.75f;
        // "tut" is 0 only on the first run and is set to 1 at once, so the tutorial shows one
        // time. With timeScale 0 the rock, power-up and cloud loops stall, but the missile loop
        // waits in real time and keeps cycling.
        if (PlayerPrefs.GetInt("tut", 0) == 0)
        {
            PlayerPrefs.SetInt("tut", 1);
            isTutorialOn = true;
            Time.timeScale = 0;
        }
        // First missile delay is 5 real seconds; missileManager takes 0.05 off per tick while it is
        // above 1, so it gets near 1 second after about 80 ticks.
        instantiateTimer = 5;
        cloudIndex = 0;
        StartCoroutine(scoreManager());
        rockIndex = 0;
        powerUpsIndex = 0;
        missileIndex = 0;
        // Children of "points" are the rock spawn points. Children 1 to 4 of "boat" are the
        // missile and power-up spawn points, so the boat needs at least five children.
        GameObject rockPoints = GameObject.FindGameObjectWithTag("points");
        for (int i = 0; i < rockPoints.transform.childCount; i++)
        {
            points.Add(rockPoints.transform.GetChild(i).transform);
        }                       //creating the points where the objects have to be instantiated and setting the points for clouds  
        GameObject boat = GameObject.FindGameObjectWithTag("boat");
        for (int i = 1; i <= 4; i++)
        {
            boatMissiles.Add(boat.transform.GetChild(i).transform);
        }
        cloudPoints = GameObject.FindGameObjectWithTag("cloudpoints").transform;
        // 30 missiles are pooled up front from random prefabs and marked destroyed with child 0
        // hidden, so missileManager treats each as free. They are reused in turn and never
        // instantiated again.
        for (int i = 0; i < 30; i++)
        {
            int startIndex = Random.Range(0, missile.Count);
            GameObject temp = Instantiate(missile[startIndex], transform.position, transform.rotation);
            currentMissile = temp.GetComponent<Missile>();
            currentMissile.isDestroyed = true;
            missileArray.Add(temp);
            missileArray[i].transform.GetChild(0).gameObject.SetActive(false);
        }       //creating the array of missiles and instantiating them at the start of the game
        for (int i = 0; i < 8; i++)
        {
            int rocksIndex = Random.Range(0, rocks.Count);
            actualRocks.Add(Instantiate(rocks[rocksIndex], transform.position, transform.rotation));
        }       // creating the  array of rocks and instantiating them at the start of the game
        // One instance per power-up prefab, so powerUpsArray.Count equals powerUps.Count, which
        // powerUpsManager uses for its wraparound.
        for (int i = 0; i < powerUps.Count; i++)
        {
            powerUpsArray.Add(Instantiate(powerUps[i], transform.position, transform.rotation));
        }       // creating the array of power ups and instantiating them at the start of the game 
        // Each manager starts itself again at its end, so one call keeps it looping until this
        // object is destroyed with the scene.
        StartCoroutine(missileManager());
        StartCoroutine(rockManager());
        StartCoroutine(powerUpsManager());
        StartCoroutine(cloudsManager());        // calling coroutines for controlling instantiation of objects
        // "sound" 0, also the default, means on and 1 means off; mainMenu.sounds switches it.
        if (PlayerPrefs.GetInt("sound", 0) == 0)
        {
            sound.Play();
        }       //setting up the sound in game
        else if (PlayerPrefs.GetInt("sound", 0) == 1)
        {
            sound.Stop();
        }
    }


    void Update() //updating frame by frame all the logics and series of action  
    {
        // GetKey is true every frame the key is held, so this reapplies each frame. isLocked makes
        // scoreManager skip its ticks.
        if (Input.GetKey(KeyCode.Escape) && isGameOver == false)
        {
            pausePanel.SetActive(true);
            Time.timeScale = 0;
            popUp = pausePanel;
            isLocked = true;            //Ispaused panel
        }
        // Coins are reread from storage every frame so the counter follows any change saved during
        // the round.
        saveData.loadCoins();
        money.text = saveData.c.getCoins().ToString();  //showing the coins on the display
        // isLocked makes gameOver start once per loss; continueAllowed clears both flags to arm it
        // again.
        if (isGameOver == true && isLocked == false)
        {   
            isLocked = true;            //activisted when gamw is over
            StartCoroutine(gameOver());     //starting the gameOver coroutine
        }
        // Each tap hides the current tutorial page and shows the next. After the third page play
        // resumes at 1.75x, so tutorialCanvas needs at least three children.
        if (Input.GetMouseButtonDown(0) && isTutorialOn == true)     //used for tutorial if tutorial is going on  
        {
            print("HELLO");
            tutorialCanvas.transform.GetChild(tutorialIndex).gameObject.SetActive(false);       //deactivating child of the tutorial canvas 
            tutorialIndex++;
            if (tutorialIndex >= 3)
            {
                isTutorialOn = false;
                isLocked = false;
                Time.timeScale = 1.75f;
            }
            else
            {
                tutorialCanvas.transform.GetChild(tutorialIndex).gameObject.SetActive(true);
            }
        }       //showing the tutorial while the game is going on
        if(isTutorialOn == true)        
        {
            isLocked = true;
            tutorialCanvas.SetActive(true);
            tutorialCanvas.transform.GetChild(tutorialIndex).gameObject.SetActive(true);        //activating the tutorial canvas
        }
        if(adsWatched == true)
        {
            continueAllowed();      //used to run after ads   
        }
    }
    /// <summary>
    /// Handles one pool slot per tick. A slot free by any test is moved to a random boat point, but
    /// it is only shown again if off screen. The realtime wait keeps the spawn rate unchanged by
    /// pause and slow motion.
    /// </summary>
    IEnumerator missileManager() 
    {
        int startFromPoint = Random.Range(0, boatMissiles.Count);
        currentMissile = missileArray[missileIndex].GetComponent<Missile>();
        if (currentMissile.isOnscreen == false || currentMissile.isDestroyed == true || missileArray[missileIndex].transform.GetChild(0).gameObject.activeInHierarchy == false)
        {
            missileArray[missileIndex].transform.position = boatMissiles[startFromPoint].position;
            if (currentMissile.isOnscreen == false)
            {
                missileArray[missileIndex].transform.GetChild(0).gameObject.SetActive(true);
                currentMissile.isDestroyed = false;
                currentMissile.shouldDisable = false;
            }
        }       //if missiles is can be instantiated    //setting the position of missiles to boats point
        missileIndex++; 
        if (missileIndex >= missileArray.Count)
        {
            missileIndex = 0;
        }
        if (instantiateTimer > 1)
        {
            instantiateTimer -= 0.05f;
        }       // if timer is greater that 1 then setting the timer 
        yield return new WaitForSecondsRealtime(instantiateTimer);
        StartCoroutine(missileManager());
    }       // used for handling the instantiation of missles u
    /// <summary>
    /// Every 2 scaled seconds the next of the 8 rocks is moved to a random point if off screen;
    /// rocks on screen are left alone. Child 0 is switched off before the move and on after, so its
    /// disable and enable run around it.
    /// </summary>
    IEnumerator rockManager()
    {
        int point = Random.Range(0, points.Count);
        currentRock = actualRocks[rockIndex].GetComponent<rocks>();
        if (currentRock.isOnscreen == false)
        {
            actualRocks[rockIndex].transform.GetChild(0).gameObject.SetActive(false);
            actualRocks[rockIndex].transform.position = points[point].position;
        }     //if rock is destroyed for some reason then sitting the rock to its point  
        if (currentRock.isOnscreen == false)
        {
            actualRocks[rockIndex].transform.GetChild(0).gameObject.SetActive(true);
        }       //if rock is at its position then activate it 
        rockIndex++;
        if (rockIndex >= actualRocks.Count)
        {
            rockIndex = 0;
        }
        yield return new WaitForSeconds(2f);
        StartCoroutine(rockManager());
    }
        /// <summary>
        /// Power-ups keep their on-screen state in the rocks component and spawn at the boat's
        /// missile points, one every 5 scaled seconds.
        /// </summary>
        IEnumerator powerUpsManager()   
        {
            int point = Random.Range(0, boatMissiles.Count);
            currentPowerUp = powerUpsArray[powerUpsIndex].GetComponent<rocks>();
            if (currentPowerUp.isOnscreen == false)
            {
                powerUpsArray[powerUpsIndex].transform.GetChild(0).gameObject.SetActive(false);
                powerUpsArray[powerUpsIndex].transform.position = boatMissiles[point].position;
            }
            if (currentPowerUp.isOnscreen == false)     //if power ups is destroyed then setting up the position of the power up and activate it if its at its 
            {                               // position
                powerUpsArray[powerUpsIndex].transform.GetChild(0).gameObject.SetActive(true);
            }
            powerUpsIndex++;
            if (powerUpsIndex >= powerUps.Count)
            {
                powerUpsIndex = 0;
            }
            yield return new WaitForSeconds(5f);
            StartCoroutine(powerUpsManager());
        }       // used for showing the coroutine for power ups
    /// <summary>
    /// Clouds are the serialized objects themselves, not copies; one is moved to a random cloud
    /// point every 5 seconds if off screen.
    /// </summary>
    IEnumerator cloudsManager() 
    {
        int point = Random.Range(0, cloudPoints.childCount);
        currentCloud = clouds[cloudIndex].GetComponent<rocks>();
        if (currentCloud.isOnscreen == false)
        {
            clouds[cloudIndex].transform.position = (cloudPoints.GetChild(point).transform.position);
        }       //handling the instantiation of clouds
        cloudIndex++;
        if (cloudIndex >= clouds.Count)
        {
            cloudIndex = 0;
        }
        yield return new WaitForSeconds(5f);
        StartCoroutine(cloudsManager());
    }
    /// <summary>
    /// timeScale 0.1 gives slow motion while the continue offer is shown; the realtime wait still
    /// lasts six seconds. The final step runs only if skip() has not shown the panel and the player
    /// has not continued. After one continue adsOption is false, so the next loss goes straight to
    /// finalGameOver.
    /// </summary>
    IEnumerator gameOver()      //used for initiating the gameover process   
    {
        Time.timeScale = 0.1f;
        sound.Stop();
        if(adsOption == true)
        {
            adsPanel.SetActive(true);
            yield return new WaitForSecondsRealtime(6f);        //wait for six seconds and then activate the gameover panel   
            if (gameOverPanel.activeInHierarchy == false && isGameOver == true)
            {
                finalGameOver();        //checking if its not aleready activated to do anothr gameover thing
            }
        }
        else
        {
            finalGameOver();
        }
    }
    /// <summary>
    /// Adds 1 point every 2 real seconds, so 60 unlocked seconds give 30 points. One chain runs
    /// through the whole round and skips the ticks that fall while isLocked is set.
    /// </summary>
    IEnumerator scoreManager()
    {
        yield return new WaitForSecondsRealtime(2f);    //wait for 2 secs and increment something and pass it to the next 
        if(isLocked == false)
        {
            scoreValue++;
            score.text = scoreValue.ToString();
        }
        StartCoroutine(scoreManager());
    }
    void finalGameOver()
    {
        // "ADSnumber" counts 0, 1, 2, 3; at 3 an interstitial shows and it resets, so the ad comes
        // on every fourth game over. If "noadspurchase" is nonzero the counter only climbs.
        if (PlayerPrefs.GetInt("ADSnumber", 0) >= 3 && PlayerPrefs.GetInt("noadspurchase", 0) == 0)
        {
            AdsController.instance.showInterStetial();
            PlayerPrefs.SetInt("ADSnumber", 0);
        }
        else
        {
            PlayerPrefs.SetInt("ADSnumber", PlayerPrefs.GetInt("ADSnumber", 0) + 1);
        }
        // Reloaded so the score is compared with the stored best; only a new personal best is sent
        // to the leaderboard.
        saveData.loadCoins();        // load the coins
        if (scoreValue > saveData.c.getBestScore())     // check if its greater than the best score
        {
            saveData.c.setBestScore(scoreValue);
            saveData.saveCoins();       // set the score and save the coins
            leaderBoardController.instance.reportScore(scoreValue);     // ` upload to leader board
        }       //if the current score is bigger than the score already saved then sore should be saved
                    //and upload th leaderboard
        adsPanel.SetActive(false);
        gameOverPanel.SetActive(true);      //activate the game over panel
        popUp = gameOverPanel;
        endScore.text = "Score: " + scoreValue.ToString(); 
        saveData.loadCoins();       //loading the data
        bestScore.text = "Best: " + saveData.c.getBestScore().ToString();       //show the best score 

    }
    /// <summary>
    /// Skip calls finalGameOver at once; the later check in gameOver then sees the panel active and
    /// does not run it twice.
    /// </summary>
    public void skip()
    {
        finalGameOver();
    }
    /// <summary>
    /// Reloading scene "1" runs Start again, which resets the static flags.
    /// </summary>
    public void reload()       // reload the scene again something like start 
    {
        SceneManager.LoadScene("1");        // 1 is the name of the game scene
    }
    public void mainMenu()     // loading the main menu callback
    {
        StartCoroutine(scene());
    }
    IEnumerator scene()
    {
        fadeOut.SetActive(true);
        popUp.SetActive(false);
        // A realtime wait lets the fade play even when timeScale is 0 or 0.1.
        yield return new WaitForSecondsRealtime(1);         //waiting to go back to main menu
        SceneManager.LoadScene("mm");
    }
    public void play()
    {
        Time.timeScale = 1.75f;
        popUp.SetActive(false);         //deactivate the popUp
        isLocked = false;       
    }       //setting up the time scale and unlocking after the pop up
    /// <summary>
    /// The ad result is not handled here; Update resumes the round once adsWatched turns true.
    /// </summary>
    public void continueAds()       // show if you click continue
    {
        AdsController.instance.ShowAd();
        adsPanel.SetActive(false);
    }     // setting the ads and used for continuing after ads
    /// <summary>
    /// Only one continue per round, since adsOption stays false. Clearing isGameOver and isLocked
    /// arms the game-over check again and lets scoreManager count again.
    /// </summary>
    void continueAllowed()          //used to continue ads after it 
    {
        adsOption = false;
        isGameOver = false;
        isLocked = false;
        adsWatched = false;
        gameOverPanel.SetActive(false);
        Time.timeScale = 1.75f;
        boatControl.reset = true;
        if (PlayerPrefs.GetInt("sound", 0) == 0) sound.Play();     //the music stays off when "sound" is off
    }

}
