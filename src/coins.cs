/// <summary>
/// The player's coins and best score, kept by saveData.c.
/// </summary>
public class coins
{
    int coin;
    int bestScore;
    public int getCoins()
    {
        return coin;
    }
    public void setCoins(int coin)
    {
        this.coin = coin;
    }
    public int getBestScore()
    {
        return bestScore;
    }
    public void setBestScore(int bestScore)
    {
        this.bestScore = bestScore;
    }
}
