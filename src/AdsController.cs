using UnityEngine;
using UnityEngine.Advertisements;
/// <summary>
/// Single instance kept across scene loads, as leaderBoardController.
/// </summary>
public class AdsController : MonoBehaviour
{
    const string gameId = "YOUR_GAME_ID";

    public static AdsController instance;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Advertisement.Initialize(gameId);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// A rewarded ad watched to the end lets the round continue; any other result leaves the
    /// game-over wait to go on.
    /// </summary>
    public void ShowAd()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = handleResult });
    }
    void handleResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            gameController.adsWatched = true;
        }
    }
    public void showInterStetial()
    {
        Advertisement.Show("video");
    }
}
