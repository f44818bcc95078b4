/*
 * Plays rounds through the same fresh-install harness and checks the gameplay rules: the tutorial
 * hold, score counting, object pools, steering, power-up coins, pausing, hits with the continue
 * offer, game-over saving, leaderboard reports, the interstitial count and retrying. The helpers
 * score, boatX and count read the live scene. Most tests call round to get past the tutorial, then
 * mix waits, held keys and hit commands. Time.timeScale shows the state: 0 while the tutorial or
 * pause holds time, 1.75 during play and 0.1 while the continue offer is up.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class round : game
{
    /// <summary>
    /// int.Parse throws if the score text is not a whole number.
    /// </summary>
    static int score => int.Parse(text("score"));
    static float boatX => GameObject.FindGameObjectWithTag("boat").transform.position.x;
    static int count(string tag) => Engine.all().Count(g => g.tag == tag);

    [Fact]
    public void a_round_shows_the_chosen_boat_fills_the_pools_and_counts_the_score()
    {
        PlayerPrefs.SetInt("coins", 50);
        run("right", "buy1");
        round();
        Assert.True(shown("boat1") && !shown("boat0"));
        // The pools hold 30 missiles, 8 rocks and 2 power-ups.
        Assert.Equal((30, 8, 2), (count("missile"), count("rock"), count("powerup")));
        Assert.True(find("music").GetComponent<AudioSource>().isPlaying);
        run("wait 10");
        // Ten seconds of play scores 5, and buying boat1 used all 50 coins.
        Assert.Equal(("5", "0"), (text("score"), text("money")));
    }

    [Fact]
    public void the_tutorial_holds_time_until_the_third_tap()
    {
        run("loadGame", "wait 1");
        Assert.True(Time.timeScale == 0 && shown("tutorialPage0"));
        run("tap", "tap");
        Assert.True(Time.timeScale == 0 && shown("tutorialPage2"));
        run("tap");
        Assert.True(Time.timeScale == 1.75f && !shown("tutorialPage2"));
    }

    [Fact]
    public void the_score_counts_once_after_the_tutorial_a_pause_and_a_continue()
    {
        run("loadGame", "wait 5", "tap", "tap", "tap", "wait 10");
        // The range of 4 to 6 allows for timing. Each 10 s stretch must add about 5, so time spent
        // in the tutorial, paused or on the continue offer adds nothing and resuming does not
        // count the score twice.
        Assert.InRange(score, 4, 6);
        int before = score;
        run("esc", "wait 5", "play", "wait 10");
        Assert.InRange(score - before, 4, 6);
        before = score;
        run("hit rock", "continueAds", "wait 10");
        Assert.InRange(score - before, 4, 6);
    }

    [Fact]
    public void rocks_on_screen_are_left_alone_and_rocks_off_screen_are_recycled()
    {
        round();
        var rocks = Engine.all().Where(g => g.tag == "rock").ToList();
        // A rock at y 0 is on screen and stays put; a rock at y 20 is off screen and is moved back
        // to y 4.
        rocks[0].transform.position = new Vector3(0, 0);
        rocks[1].transform.position = new Vector3(0, 20);
        run("wait 10");
        Assert.Equal(0, rocks[0].transform.position.y);
        Assert.Equal(4, rocks[1].transform.position.y);
    }

    [Fact]
    public void the_boat_steers_and_a_power_up_gives_a_saved_coin()
    {
        round();
        float start = boatX;
        run("hold right 1");
        Assert.True(boatX > start);
        run("hold left 2");
        Assert.True(boatX < start);
        run("hit powerup");
        Assert.Equal(("1", 1), (text("money"), PlayerPrefs.GetInt("coins")));
        // Only one of the two power-ups still has its child active, so the collected one is
        // hidden.
        Assert.Equal(1, Engine.all().Count(g => g.tag == "powerup" && g.transform.GetChild(0).gameObject.activeSelf));
    }

    [Fact]
    public void back_key_pauses_and_play_resumes()
    {
        round();
        run("esc");
        Assert.True(shown("pausePanel") && Time.timeScale == 0);
        run("play");
        Assert.True(!shown("pausePanel") && Time.timeScale == 1.75f);
    }

    [Fact]
    public void a_hit_offers_a_continue_then_ends_the_game_and_only_a_new_best_is_saved_and_reported()
    {
        round();
        run("wait 10");
        // A missile with its child active is picked so the hit lands on a live one.
        var missile = Engine.all().First(g => g.tag == "missile" && g.transform.GetChild(0).gameObject.activeSelf);
        run("hit missile");
        Assert.True(missile.GetComponent<Missile>().isDestroyed && !missile.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(shown("adsPanel") && Time.timeScale == 0.1f);
        // Leaving the offer unanswered for 6 s ends the game.
        run("wait 6");
        Assert.True(shown("gameOverPanel") && !shown("adsPanel"));
        Assert.Equal(("Score: 5", "Best: 5", 5), (text("endScore"), text("bestScore"), PlayerPrefs.GetInt("bestScore")));
        var board = PlayGamesPlatform.Instance.boards["YOUR_LEADERBOARD_ID"];
        Assert.Equal(5, board.Last());
        int reported = board.Count;
        // The second round scores only 1 after 2 s, so the best stays 5 and nothing new is
        // reported.
        run("reload", "wait 2", "hit rock", "wait 6");
        Assert.Equal(("Score: 1", "Best: 5", 5), (text("endScore"), text("bestScore"), PlayerPrefs.GetInt("bestScore")));
        Assert.Equal(reported, board.Count);
    }

    [Fact]
    public void the_interstitial_comes_on_every_fourth_game_over_unless_no_ads_is_bought()
    {
        round();
        // Output builds up across all eight games. A single "ad shown: video" line appears at the
        // fourth game over, and none follows once noadspurchase is set before the fifth.
        for (int game = 1; game <= 8; game++)
        {
            if (game == 5) PlayerPrefs.SetInt("noadspurchase", 1);
            run("hit rock", "skip");
            Assert.Equal(game >= 4 ? 1 : 0, output.ToString().Split('\n').Count(l => l == "ad shown: video"));
            run("reload");
        }
    }

    [Fact]
    public void skip_ends_the_game_at_once_and_only_once()
    {
        round();
        run("hit rock", "skip");
        Assert.True(shown("gameOverPanel"));
        // Waiting past the offer's timeout must not end the game a second time, so ADSnumber stays
        // at 1.
        run("wait 7");
        Assert.Equal(1, PlayerPrefs.GetInt("ADSnumber"));
    }

    [Fact]
    public void a_watched_ad_continues_the_round_once_where_the_boat_started()
    {
        round();
        float start = boatX;
        run("hold right 1", "hit rock", "continueAds");
        Assert.True(!shown("adsPanel") && !shown("gameOverPanel") && Time.timeScale == 1.75f);
        // The continue puts the boat back at its starting x, undoing the held right.
        Assert.Equal(start, boatX);
        // After the continue the offer's timeout no longer ends the round, and the next hit goes
        // straight to game over with no offer.
        run("wait 7");
        Assert.False(shown("gameOverPanel"));
        run("hit rock");
        Assert.True(shown("gameOverPanel") && !shown("adsPanel"));
    }

    [Fact]
    public void an_ad_not_watched_to_the_end_does_not_continue()
    {
        // The result must be set before the round, which reads it when the ad is shown.
        Advertisement.result = ShowResult.Skipped;
        round();
        run("hit rock", "continueAds", "wait 6");
        Assert.True(shown("gameOverPanel"));
    }

    [Fact]
    public void retry_starts_a_new_round_and_main_menu_goes_back()
    {
        round();
        run("wait 4", "hit rock", "skip", "reload");
        Assert.True(text("score") == "0" && !shown("gameOverPanel") && Time.timeScale == 1.75f);
        run("wait 4", "hit rock", "skip", "mainMenu", "wait 1");
        // Each round scores 2 in 4 s, so the menu shows a best of 2.
        Assert.Equal(("mm", "Best: 2"), (Engine.scene, text("bestScore")));
    }
}
