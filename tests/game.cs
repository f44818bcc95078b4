/*
 * Runs the game's menu through a scripted host and checks what it shows and saves. The base class
 * game clears the engine, player prefs and the ad result, captures console output, then starts the
 * host, so each test begins as a fresh install. Tests drive the game with run, passing commands
 * such as "right" or "wait 1", and read the scene back through find, text and shown. The menu
 * tests cover the save on first and later starts, browsing and buying boats, sound, credits,
 * leaderboard, rating, quitting and loading a round.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]   // the scripts keep static state

/// <summary>
/// Each test starts the game as play/ does, on a fresh install, and runs play/'s commands.
/// </summary>
public abstract class game
{
    /// <summary>
    /// Console output is sent here by the constructor, so tests that check printed lines read them
    /// from this writer.
    /// </summary>
    protected StringWriter output = new StringWriter();
    /// <summary>
    /// The order matters: state is cleared before host.start, so the start sees no saved prefs. The
    /// ad result defaults to Finished, so a continue succeeds unless a test sets another result
    /// before its round.
    /// </summary>
    protected game()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Advertisement.result = ShowResult.Finished;
        Console.SetOut(output);
        host.start();
    }
    protected static void run(params string[] commands)
    {
        foreach (var command in commands) host.run(command);
    }
    /// <summary>
    /// First throws when no object has the name, so a wrong name fails the test instead of passing.
    /// </summary>
    protected static GameObject find(string name) => Engine.all().First(g => g.name == name);
    protected static string text(string name) => find(name).GetComponent<Text>().text;
    protected static bool shown(string name) => find(name).activeInHierarchy;
    /// <summary>
    /// The three taps clear the tutorial pages that hold time once the round has loaded.
    /// </summary>
    protected static void round() => run("loadGame", "wait 1", "tap", "tap", "tap");   // past the first round's tutorial
}

public class menu : game
{
    [Fact]
    public void first_start_sets_up_the_save_and_a_later_start_keeps_it()
    {
        Assert.Equal(("0", "Best: 0", "soundOn"), (text("money"), text("bestScore"), find("sound").GetComponent<Image>().sprite.name));
        Assert.True(shown("boat0") && shown("playButton"));
        saveData.Load();
        // After the first start the save holds five flags, all false.
        Assert.Equal(new bool[5], saveData.values.Select(b => b.getBool()));
        PlayerPrefs.SetInt("coins", 7);
        run("right", "sounds");
        // Resetting the engine and starting again without clearing prefs acts as a second launch,
        // so coins, sound and the last viewed boat carry over.
        Engine.Reset();
        host.start();
        Assert.Equal(("7", "soundOff"), (text("money"), find("sound").GetComponent<Image>().sprite.name));
        Assert.True(shown("boat1") && shown("buy1") && !shown("playButton"));
        saveData.Load();
        // The later start keeps the five saved flags and adds none.
        Assert.Equal(5, saveData.values.Count);
    }

    [Fact]
    public void browsing_saves_the_boat_and_shows_buy_or_play()
    {
        run("right");
        Assert.True(shown("boat1") && !shown("boat0") && shown("buy1") && !shown("playButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("activeBoat"));
        run("left");
        Assert.True(shown("boat0") && !shown("boat1") && shown("playButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("activeBoat"));
    }

    [Fact]
    public void a_buy_with_too_few_coins_only_opens_the_pop_up()
    {
        run("right", "buy1");
        Assert.True(shown("buyPopUp") && shown("buy1") && !shown("playButton"));
        saveData.Load();
        Assert.False(saveData.values[0].getBool());
        run("closePopUp");
        Assert.False(shown("buyPopUp"));
        run("addCoins");
        Assert.True(shown("buyPopUp"));
    }

    [Fact]
    public void a_buy_with_enough_coins_saves_the_coins_and_the_boat()
    {
        // 260 coins less the price leaves the 60 checked below, so boat2 costs 200.
        PlayerPrefs.SetInt("coins", 260);
        run("right", "right", "buy2");
        Assert.Equal("60", text("money"));
        Assert.True(!shown("buy2") && shown("playButton") && !shown("buyPopUp"));
        saveData.Load();
        // Buying boat2 sets flag 1, so boat0 has no flag in the save.
        Assert.Equal(new[] { false, true, false, false, false }, saveData.values.Select(b => b.getBool()));
    }

    [Fact]
    public void sound_off_flips_the_icon_and_keeps_the_round_silent_even_after_a_continue()
    {
        run("sounds");
        Assert.Equal("soundOff", find("sound").GetComponent<Image>().sprite.name);
        round();
        Assert.False(find("music").GetComponent<AudioSource>().isPlaying);
        // Continuing after a hit must not start the music again.
        run("hit rock", "continueAds");
        Assert.False(find("music").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void credits_open_and_close()
    {
        run("openCredits");
        Assert.True(shown("creditsPanel"));
        run("closeCreditsPanel");
        Assert.False(shown("creditsPanel"));
    }

    [Fact]
    public void leaderboard_opens_once_signed_in()
    {
        run("leaderBoard");
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID:", output.ToString());
    }

    [Fact]
    public void rate_opens_the_store_page()
    {
        run("rateButton");
        Assert.Contains("URL opened: market://details?id=com.rensadex.water", output.ToString());
    }

    [Fact]
    public void back_key_quits()
    {
        run("esc");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void play_fades_then_loads_the_round_after_a_second()
    {
        // At 0.9 s the fade is showing and the menu scene is still loaded; the round scene loads
        // at 1.0 s.
        run("loadGame", "wait 0.9");
        Assert.True(shown("fadeOut"));
        Assert.Equal("mm", Engine.scene);
        run("wait 0.1");
        Assert.Equal("1", Engine.scene);
    }
}
