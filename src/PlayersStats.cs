using UnityEngine;

/// <summary>
/// Scores of one game, per player. Coins and death money carry over the rounds; place scores are
/// kept per round and summed into the totals.
/// </summary>
public class PlayersStats : MonoBehaviour 
{
    protected int[] scores = new int[4];
    protected int[] coins = new int[4];
    protected int[] deaths = new int[4];
    protected int[] placeScores = new int[4];
    protected int[] pastPlaceScores = new int[4];
    protected int[] totalScores = new int[4];
    protected bool[] finished = new bool[4];
    protected Flag[] flags = new Flag[4];

    /// <summary>
    /// Starts the next round: this round's place scores join the past ones.
    /// </summary>
    public void reset()
    {
        for (int a = 0; a < finished.Length; a++)
        {
            pastPlaceScores[a] += placeScores[a];
            placeScores[a] = 0;
            finished[a] = false;
            flags[a] = null;
        }
    }

    public void sumTotalScores()
    {
        for (int a = 0; a < totalScores.Length; a++)
            totalScores[a] = pastPlaceScores[a] + placeScores[a] + scores[a];
    }

    /// <summary>
    /// Death money is money too: it adds to the coins.
    /// </summary>
    public void increaseScore(int pl, int val)
    {
        scores[pl] += val;
        coins[pl] += val;
    }

    public void increaseCoins(int pl, int val)
    {
        coins[pl] += val;
    }

    public void decreaseCoins(int pl, int val)
    {
        coins[pl] -= val;
    }

    public bool canBuySpecial(int pl, int price)
    {
        return coins[pl] >= price;
    }

    public void increaseDeaths(int pl)
    {
        deaths[pl]++;
    }

    public void setPlaceScore(int pl, int val)
    {
        placeScores[pl] = val;
    }

    public void setPlayerFinished(int pl)
    {
        finished[pl] = true;
    }

    public bool playerFinished(int pl)
    {
        return finished[pl];
    }

    public void setFlag(int pl, Flag fl)
    {
        flags[pl] = fl;
    }

    public Flag getFlag(int pl)
    {
        return flags[pl];
    }

    public int getScore(int pl)
    {
        return scores[pl];
    }

    public int getCoins(int pl)
    {
        return coins[pl];
    }

    public int getDeaths(int pl)
    {
        return deaths[pl];
    }

    public int getPlaceScore(int pl)
    {
        return placeScores[pl];
    }

    public int getTotalScore(int pl)
    {
        return totalScores[pl];
    }
}
