using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The saved game, in PlayerPrefs. values holds one owned flag per paid boat (boat i at i - 1),
/// written by Save and read by Load; c holds the coins and best score, written by saveCoins and
/// read by loadCoins.
/// </summary>
public static class saveData
{
    public static List<boatManager> values = new List<boatManager>();
    public static coins c = new coins();
    public static void Save()
    {
        PlayerPrefs.SetInt("boatCount", values.Count);
        for (int i = 0; i < values.Count; i++)
        {
            PlayerPrefs.SetInt("boat" + i, values[i].getBool() ? 1 : 0);
        }
    }
    public static void Load()       // replaces the list with the saved one, empty on a fresh install
    {
        values = new List<boatManager>();
        for (int i = 0; i < PlayerPrefs.GetInt("boatCount", 0); i++)
        {
            values.Add(new boatManager(PlayerPrefs.GetInt("boat" + i, 0) == 1));
        }
    }
    public static void saveCoins()
    {
        PlayerPrefs.SetInt("coins", c.getCoins());
        PlayerPrefs.SetInt("bestScore", c.getBestScore());
    }
    public static void loadCoins()
    {
        c.setCoins(PlayerPrefs.GetInt("coins", 0));
        c.setBestScore(PlayerPrefs.GetInt("bestScore", 0));
    }
}
