using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]   // the scripts keep static state

public class saveDataTests
{
    [Fact]
    public void what_is_saved_loads_back_and_a_fresh_install_loads_empty()
    {
        PlayerPrefs.DeleteAll();
        saveData.Load();
        Assert.Empty(saveData.values);
        saveData.values.Add(new boatManager(false));
        saveData.values.Add(new boatManager(true));
        saveData.c.setCoins(260);
        saveData.c.setBestScore(12);
        saveData.Save();
        saveData.saveCoins();
        saveData.values = null;
        saveData.c.setCoins(0);
        saveData.Load();
        saveData.loadCoins();
        Assert.Equal(new[] { false, true }, saveData.values.ConvertAll(b => b.getBool()));
        Assert.Equal(260, saveData.c.getCoins());
        Assert.Equal(12, saveData.c.getBestScore());
    }
}
