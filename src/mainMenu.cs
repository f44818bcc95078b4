using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;
/// <summary>
/// Boat select screen. Each child of boats is a boat, and child 0 of each paid boat is its buy
/// button. Boat 0 is always owned, so boat i's purchase state is saveData.values[i - 1].
/// </summary>
public class mainMenu : MonoBehaviour
{

    [SerializeField]            //variables for managing boat    
    GameObject boats;           
    int activeBoat;
    [SerializeField]
    Text money;
    [SerializeField]
    GameObject playButton;
    Image sprite;

    [SerializeField]
    Text bestScore;
    [SerializeField]
    GameObject buyPopUp;

    [SerializeField]
    Sprite soundOn, soundOff;               // variables for setting up the sound
    [SerializeField]
    GameObject sound;

    [SerializeField]                        //panel for transition 
    GameObject fadeOut;
    [SerializeField]                        //panels for credits and tutorial
    GameObject creditsPanel;

    void Start()     // checking for the boats for setting the scene
    {
        sprite = sound.GetComponent<Image>();
        activeBoat = PlayerPrefs.GetInt("activeBoat", 0);
        boats.transform.GetChild(activeBoat).gameObject.SetActive(true);
        saveData.Load();        // load the save data
        // This check runs before the first-run setup below, but on a fresh install activeBoat is
        // still 0, so the list is not read yet.
        if (activeBoat > 0)         
        {
            if(saveData.values[activeBoat - 1].getBool() == true)
            {
                playButton.SetActive(true);     // activate play button
                boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(false);
            }       
            else if(saveData.values[activeBoat - 1].getBool() == false)
            {
                playButton.SetActive(false);
                boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(true);
            }           // activate and deactivate the buy button for each boats
        }       //if not bought activate buy button 
        // First run only: adds one unowned entry per boat except boat 0, then zeroes coins and
        // best score.
        if (PlayerPrefs.GetInt("isFirstTime", 0) == 0)
        {
            PlayerPrefs.SetInt("isFirstTime",1);
            for(int i = 0; i < (boats.transform.childCount - 1); i++)
            {
                saveData.values.Add(new boatManager(false));     // sending the data to the memory using save data class
            }       //setting the boatmanager for each  boat for buy and bought options 
            saveData.Save();
            saveData.c.setCoins(0);     //save them wheather its showing or not 
            saveData.c.setBestScore(0);
            saveData.saveCoins();
        }
        saveData.loadCoins();   // load the coins as game starts
        bestScore.text = "Best: " + saveData.c.getBestScore().ToString();       //show the score
        if (PlayerPrefs.GetInt("sound",0) == 0)
        {
            sprite.sprite = soundOn;
        }else
        {
            sprite.sprite = soundOff;
        }
    }

    void Update()
    {
        saveData.loadCoins();
        money.text = saveData.c.getCoins().ToString();      //load the coins and show them on the canvas
        // Escape is the Android back button; here it quits the app.
        if (Input.GetKey(KeyCode.Escape))       //pressing back button will close the game
        {
            Application.Quit();     
        }
    }
    public void loadGame()      //play button will call this method and activate the coroutine
    {
        StartCoroutine(scene());
    }
    /// <summary>
    /// Steps to the next boat and saves its index so the game scene's Awake shows it. The play
    /// button is hidden while the boat is not owned.
    /// </summary>
    public void right()
    {
        if(activeBoat < boats.transform.childCount - 1)
        {
            saveData.Load();        //load the data
            boats.transform.GetChild(activeBoat).gameObject.SetActive(false);       //hide the current boat
            activeBoat++;       
            boats.transform.GetChild(activeBoat).gameObject.SetActive(true);        //show next boat on the right
            PlayerPrefs.SetInt("activeBoat", activeBoat);
            if (saveData.values[activeBoat - 1].getBool() == true)
            {
                playButton.SetActive(true);
                boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(false);
            }
            else if (saveData.values[activeBoat - 1].getBool() == false)
            {
                playButton.SetActive(false);
                boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }
    public void left()
    {
        if (activeBoat > 0)
        {
            saveData.Load();        //load the data
            boats.transform.GetChild(activeBoat).gameObject.SetActive(false);       //setting the data and setting active
            activeBoat--;
            boats.transform.GetChild(activeBoat).gameObject.SetActive(true);       
            PlayerPrefs.SetInt("activeBoat", activeBoat);
            if (activeBoat > 0)
            {
                if (saveData.values[activeBoat - 1].getBool() == true)
                {
                    playButton.SetActive(true);
                    boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(false);
                }
                else if (saveData.values[activeBoat - 1].getBool() == false)
                {
                    playButton.SetActive(false);
                    boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(true);
                }
            }else
            {
                // Boat 0 has no entry and can always be played.
                playButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The buy buttons cost 50, 200, 500, 1000 and 3000 coins and mark whichever boat is shown as
    /// owned, so activeBoat must be at least 1. With 260 coins, buy2 leaves 60.
    /// </summary>
    public void buy1()
    {
        saveData.loadCoins();      //loading the data
        if (saveData.c.getCoins() >= 50)    //checking if coins is geater than 50
        {
            saveData.c.setCoins(saveData.c.getCoins() - 50);        //if will load the coins and then it will update in the coin
            // Coins are saved before the boat list is reloaded and marked owned.
            saveData.saveCoins();
            saveData.Load();        //update all the data again
            saveData.values[activeBoat - 1].setBool(true);
            saveData.Save();
            boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(false);         //deactivate the child on the index, index is selected boat which shows the buy button
            playButton.SetActive(true);         //activate the play button
        }       
        else
        {
            buyPopUp.SetActive(true);       //else show the pop up panel
        }
    }
    public void buy2()
    {
        saveData.loadCoins();
        if (saveData.c.getCoins() >= 200)
        {
            saveData.c.setCoins(saveData.c.getCoins() - 200);
            saveData.saveCoins();
            saveData.Load();
            saveData.values[activeBoat - 1].setBool(true);
            saveData.Save();
            boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(false);
            playButton.SetActive(true);
        }
        else
        {
            buyPopUp.SetActive(true);
        }
    }
     public void buy3()
    {
        saveData.loadCoins();
        if (saveData.c.getCoins() >= 500)
        {
            saveData.c.setCoins(saveData.c.getCoins() - 500);
            saveData.saveCoins();
            saveData.Load();
            saveData.values[activeBoat - 1].setBool(true);
            saveData.Save();
            boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(false);
            playButton.SetActive(true);
        }
        else
        {
            buyPopUp.SetActive(true);
        }
    }
    public void buy4()
    {
        saveData.loadCoins();
        if (saveData.c.getCoins() >= 1000)
        {
            saveData.c.setCoins(saveData.c.getCoins() - 1000);
            saveData.saveCoins();

            saveData.Load();
            saveData.values[activeBoat - 1].setBool(true);
            saveData.Save();
            boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(false);
            playButton.SetActive(true);
        }
        else
        {
            buyPopUp.SetActive(true);
        }
    }
    public void buy5()
    {
        saveData.loadCoins();
        if (saveData.c.getCoins() >= 3000)
        {
            saveData.c.setCoins(saveData.c.getCoins() - 3000);
            saveData.saveCoins();
            saveData.Load();
            saveData.values[activeBoat - 1].setBool(true);
            saveData.Save();
            boats.transform.GetChild(activeBoat).transform.GetChild(0).gameObject.SetActive(false);
            playButton.SetActive(true);
        }
        else
        {
            buyPopUp.SetActive (true);
        }
    }
    
    public void closePopUp()        //this is for buy pop up
    {
        buyPopUp.SetActive(false);
    }

    /// <summary>
    /// Switches "sound" between 0 (on) and 1 (off); the game scene reads it in Start.
    /// </summary>
    public void sounds()            //setting up the sound button and changing the sprite bey getiing the current sprite from the sound button
    {
        if(PlayerPrefs.GetInt("sound",0) == 0)
        {
            sprite.sprite = soundOff;
            PlayerPrefs.SetInt("sound", 1);         //setting the booleans
        }else if(PlayerPrefs.GetInt("sound",0) == 1)
        {
            sprite.sprite = soundOn;
            PlayerPrefs.SetInt("sound", 0);
        }
    }
    IEnumerator scene()     //starting the coroutine for the transactions
    {
        fadeOut.SetActive(true);
            // A realtime wait so the fade plays for a full second whatever timeScale is.
            yield return new WaitForSecondsRealtime(1);
            SceneManager.LoadScene("1");        //loading the game scene
    }
    public void openCredits()           //opening the panels for credits and tutorials
    {
        creditsPanel.SetActive(true);
    }
    #region leaderBoard  
    public void closeCreditsPanel() //closing the panels
    {
        creditsPanel.SetActive(false);
    }
    public void leaderBoard()
    {
        leaderBoardController.instance.openLeaderBoard();
    }
    #endregion  
    public void addCoins()      //pressing add coins button will open the pop up window
    {
        buyPopUp.SetActive(true);
    }
    public void rateButton()        //opening the play store page of the game
    {
        Application.OpenURL("market://details?id=com.rensadex.water");
    }
}
