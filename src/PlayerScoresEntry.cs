/// <summary>
/// One row of the summary screen.
/// </summary>
public class PlayerScoresEntry
{
    public int player;
    public int placeScore;
    public int deaths;
    public int coins;
    public int total;

    public PlayerScoresEntry(int pl, int place, int dth, int cns, int tot)
    {
        player = pl;
        placeScore = place;
        deaths = dth;
        coins = cns;
        total = tot;
    }
}
