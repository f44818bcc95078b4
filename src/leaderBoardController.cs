using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
/// <summary>
/// Single instance kept across scene loads.
/// </summary>
public class leaderBoardController : MonoBehaviour
{
    const string leaderBoardScore = "YOUR_LEADERBOARD_ID";  

    public static leaderBoardController instance;	//leader board controller instance
    private void Awake()
    {
        if (instance == null) {				//leaderBoardController instance is Null
            instance = this;		
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // The duplicate's object is destroyed at frame end, so the Play Games setup below
            // still runs for it.
            Destroy(gameObject);
        }
        PlayGamesClientConfiguration config = new
       PlayGamesClientConfiguration.Builder()
        .Build();
        PlayGamesPlatform.InitializeInstance(config);		//setting the config file
        PlayGamesPlatform.DebugLogEnabled = true;			// Enables the debug log 
        PlayGamesPlatform.Activate();						// Initialization method
    }
    void Start()
    {
        login();		// login the game 
    }
    public void login()			//login method
    {
        // The sign-in result is ignored; openLeaderBoard and reportScore do nothing while the user
        // is not authenticated.
        Social.localUser.Authenticate((bool success) => {			//auto authenticate 
            });
    }
    public void openLeaderBoard()		//leader board method 
    {
        print("open");
        if (Social.localUser.authenticated)			//if authenticated
        {
            print("authenticateed");			
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderBoardScore);		
        }
    }
    public void reportScore(int score)		//report score on of the leader boards
    {
        if (Social.localUser.authenticated) {
            Social.ReportScore(score, leaderBoardScore, (bool success) => { 
            });
        }
    }
}
