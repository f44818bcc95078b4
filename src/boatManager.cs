/// <summary>
/// Whether one paid boat is owned; saveData.values holds one per paid boat.
/// </summary>
public class boatManager
{
    bool isBought;
    public boatManager(bool isBought)
    {
        this.isBought = isBought;
    }
    public bool getBool()
    {
        return isBought;
    }
    public void setBool(bool isBought)
    {
        this.isBought = isBought;
    }
}
