/*
 * Shows the game's state. Per-player texts are set to numbers, icons and rainbows are switched on
 * and off, and panels are brought in or dismissed. Awake stores the instance in self, so other
 * code reaches it without a reference. The countdown panel closes itself three seconds after it
 * opens, through a coroutine. Opening the summary screen hides the gameplay panel and fills one
 * row per entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The HUD and the panels around it. Texts, icons and rainbows are indexed by player.
/// </summary>
public class GameUI : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so the last GameUI to wake is the one reached.
    /// </summary>
    public static GameUI self;

    public Text[] scoreTexts;
    public Text[] currencyTexts;
    public Text[] deathsTexts;

    /// <summary>
    /// Four per player, at player * 4 + power-up.
    /// </summary>
    public GameObject[] specialIcons;
    public GameObject[] rainbows;

    public Text[] priceTexts;
    public ParticleSystem[] powerupPops;

    public UIPanel gameplayPanel;
    public UIPanel countdownPanel;
    public UIPanel summaryPanel;
    public UIPanel gameOverPanel;
    public UIPanel hintsPanel;

    public Text roundText;
    public Text[] summaryRows;

    private void Awake()
    {
        self = this;
    }

    public void SetPlayerScore(int pl, int val)
    {
        scoreTexts[pl].text = val.ToString();
    }

    public void SetPlayerCurrency(int pl, int val)
    {
        currencyTexts[pl].text = val.ToString();
    }

    public void SetPlayerDeaths(int pl, int val)
    {
        deathsTexts[pl].text = val.ToString();
    }

    public void SetPlayerSpecialIconState(int pl, int special, bool on)
    {
        // Player 2, special 1 gives index 9.
        specialIcons[pl * 4 + special].SetActive(on);
    }

    public void MakeRainbow(int pl)
    {
        rainbows[pl].SetActive(true);
    }

    public void ClearRainbows()
    {
        foreach (GameObject rainbow in rainbows)
            rainbow.SetActive(false);
    }

    public void InitializePowerupsPanel(int[] prices)
    {
        // Only as many price texts as there are prices are set; more prices than priceTexts runs
        // past the array.
        for (int a = 0; a < prices.Length; a++)
            priceTexts[a].text = prices[a].ToString();
    }

    public void PlayPowerupPopAnimation(int special)
    {
        powerupPops[special].Play();
    }

    public void OpenGameplayPanel()
    {
        gameplayPanel.BringIn();
    }

    public void OpenCountdownPanel()
    {
        countdownPanel.BringIn();
        // Each call starts its own three-second timer, and each timer dismisses the panel when it
        // ends.
        StartCoroutine(scheduledCloseCountdown(3));
    }

    private IEnumerator scheduledCloseCountdown(float t)
    {
        yield return new WaitForSeconds(t);

        countdownPanel.Dismiss();
    }

    public void OpenSummaryScreen(int round, int rounds, PlayerScoresEntry[] entries)
    {
        gameplayPanel.Dismiss();
        roundText.text = round + " / " + rounds;

        // Row a shows entries[a] in the order given, not sorted by player; the player number is
        // printed starting from 1.
        for (int a = 0; a < entries.Length; a++)
        {
            summaryRows[a].text = "player " + (entries[a].player + 1) + ": place " + entries[a].placeScore + ", deaths " +
                entries[a].deaths + ", coins " + entries[a].coins + ", total " + entries[a].total;
        }
        summaryPanel.BringIn();
    }

    public void CloseSummaryScreen()
    {
        summaryPanel.Dismiss();
    }

    public void GoFromSummaryToGameplayPanel()
    {
        summaryPanel.Dismiss();
        gameplayPanel.BringIn();
    }

    public void OpenGameOverPanel()
    {
        gameOverPanel.BringIn();
    }

    public void CloseGameOverPanel()
    {
        gameOverPanel.Dismiss();
    }

    public void OpenHints()
    {
        hintsPanel.BringIn();
    }

    public void CloseHints()
    {
        hintsPanel.Dismiss();
    }
}
