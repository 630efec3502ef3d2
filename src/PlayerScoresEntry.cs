/// <summary>
/// One row of the summary screen.
/// </summary>
public class PlayerScoresEntry
{
    /// <summary>
    /// Zero-based player index; GameUI.OpenSummaryScreen prints it plus one, and the other fields
    /// are printed as given.
    /// </summary>
    public int player;
    public int placeScore;
    public int deaths;
    public int coins;
    public int total;

    public PlayerScoresEntry(int player, int placeScore, int deaths, int coins, int total)
    {
        this.player = player;
        this.placeScore = placeScore;
        this.deaths = deaths;
        this.coins = coins;
        this.total = total;
    }
}
