/*
 * Runs the game flow as a state machine. The main screen and hints lead to a countdown, then to
 * gameplay and a score table, and then to the next round or game over. Each key press from
 * InputManager is routed by the current state. During gameplay, move keys go to the Environment
 * and the other keys buy specials. The Environment calls back to report score, deaths, finishes
 * and round end. Per-player stats live in a PlayersStats object that is recreated each game and
 * reset each round, and the GUI is refreshed from it after each change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEngine : MonoBehaviour 
{

    /// <summary>
    /// Maze width and height passed to every new Environment.
    /// </summary>
    protected int xsize = 21;
    protected int ysize = 11;

    /// <summary>
    /// Player count used to build environments, refresh the GUI and fill the summary.
    /// </summary>
    protected int currentPlayers = 4;

    public Environment currentEnvironment;

    public GameObject envPrefab;
    public InputHandler[] inputHandlers;

    public SoundEngine musicSound;

    public GameObject statsPrefab;
    protected PlayersStats playersStats;

    /// <summary>
    /// With 3 rounds, currentRound runs 0, 1, 2.
    /// </summary>
    protected int roundsNumber = 3;

    protected int currentRound = 0;

    /// <summary>
    /// Time of the last screen change, used to ignore key presses that come too soon after it.
    /// </summary>
    protected float tableTime = 0;

    protected GameState gameState;

    /// <summary>
    /// True until the first key on the main screen, which shows the hints once.
    /// </summary>
    protected bool tutorial = true;

    /// <summary>
    /// Set in Awake, so other objects can use it from their own Start.
    /// </summary>
    public static GameEngine instance;

    public Special[] specials;

    public UIPanel mainPanel;

    private void Awake()
    {
        instance = this;
    }

    public CameraShake camera;
    public void handleShake()
    {
        camera.Shake();
    }

    void Start ()
    {
        musicSound.playClip(ClipType.MUSIC, 0);
        InputManager.OnKeyDown += onKeyDown;

        // The environment is built here as well, so the first game from the main screen can start
        // without building another.
        showMain();

        initEnv();
	}

    public void playPlayerEffect()
    {
        musicSound.playClip(ClipType.PLAYER_EFFECT, -1);
    }
	
    public bool isPlaying()
    {
        return gameState == GameState.GAMEPLAY;
    }

    /// <summary>
    /// initStats must come before initGUI, which reads the new stats. Players are started at once,
    /// but isPlaying stays false until scheduledSetPlay switches to gameplay three seconds later.
    /// </summary>
    protected void startNewGame(bool initE = true)
    {
        mainPanel.Dismiss();

        gameState = GameState.COUNT_DOWN;
        currentRound = 0;

        musicSound.playMusic(MusicType.LEVEL_1);
        initStats();
        initGUI();
        if (initE)
        {
            initEnv();
        }
        
        currentEnvironment.start();

        GameUI.self.OpenCountdownPanel();
        StartCoroutine(scheduledSetPlay(3));
    }

    private IEnumerator scheduledSetPlay(float t)
    {
        yield return new WaitForSeconds(t);

        gameState = GameState.GAMEPLAY;
    }

    /// <summary>
    /// The old stats object is destroyed, so a new game starts from new stats.
    /// </summary>
    protected void initStats()
    {
        if (playersStats != null)
        {
            Destroy(playersStats.gameObject);
        }
        GameObject st = Instantiate(statsPrefab);
        playersStats = st.GetComponent<PlayersStats>();
    }

    public void setLastFlag(int pl, Flag fl)
    {
        playersStats.setFlag(pl, fl);
    }

    /// <summary>
    /// A saved flag makes the next respawn of that player start at the flag's cell.
    /// </summary>
    public bool hasStartFlag(int plId)
    {
        return playersStats.getFlag(plId) != null;
    }

    public Flag getStartFlag(int plId)
    {
        return playersStats.getFlag(plId);
    }

    protected void showMain()
    {
        mainPanel.BringIn();

        gameState = GameState.MAIN_SCREEN;
    }

    /// <summary>
    /// During gameplay every key is handled and the method returns, and outside gameplay move keys
    /// are dropped. The remaining states act on a key only after their own delay.
    /// </summary>
    protected void onKeyDown(int player, MovementKey key)
    {
        if (gameState == GameState.GAMEPLAY)
        {
            if (isMoveKey(key))
            {
                currentEnvironment.handleInput(player, mapKey(key));
            }
            else
            {
                // The key's distance from Special1 in the enum picks the special, so Special1 maps
                // to specials[0].
                int specialIndex = key - MovementKey.Special1;

                // Finished or frozen players cannot buy anything. The price is checked before it is
                // charged, so the balance cannot go negative here.
                if (!playersStats.playerFinished(player) && !currentEnvironment.players[player].isFrozen() &&  playersStats.canBuySpecial(player, specials[specialIndex].price))
                {
                    playersStats.decreaseCoins(player, specials[specialIndex].price);
                    currentEnvironment.handleSpecial(player, specials[specialIndex].specialType);

                    GameUI.self.SetPlayerCurrency(player, playersStats.getCoins(player));
                    GameUI.self.SetPlayerSpecialIconState(player, specialIndex, true);

                    GameUI.self.PlayPowerupPopAnimation(specialIndex);

                    // The icon is marked active now and switched back one second later.
                    StartCoroutine(scheduledHideSpecial(player, specialIndex));
                }
            }
            return;
        }

        if (isMoveKey(key))
        {
            return;
        }

        if (gameState == GameState.SCORE_TABLE)
        {
            // Keys within 2 seconds of the round end are ignored, so the summary cannot be skipped
            // at once.
            if (Time.time - tableTime > 2)
            {
                // currentRound + 1 < 3 allows rounds 0, 1 and 2. After the third round, 3 < 3
                // fails and the game ends.
                if (canPlayNextRound())
                {
                    currentRound += 1;
                    playNextRound();
                }
                else
                {
                    GameUI.self.CloseSummaryScreen();
                    GameUI.self.OpenGameOverPanel();

                    //game over panel tu:
                    musicSound.playMusic(MusicType.DEFAULT);
                    gameState = GameState.GAME_OVER;
                    tableTime = Time.time;
                }
            }

            return;
        }


        if (gameState == GameState.MAIN_SCREEN)
        {
            // The first key only swaps the main panel for the hints. Since tableTime is set to
            // now, the check below fails on that same key.
            if (tutorial)
            {
                mainPanel.Dismiss();

                //jakas podpowiedz
                GameUI.self.OpenHints();
                tutorial = false;

                tableTime = Time.time;
            }

            // A later key more than one second after the hints closes them and starts the game
            // with the environment already built.
            if (!tutorial && Time.time - tableTime > 1)
            {
                GameUI.self.CloseHints();
                startNewGame(false);
            }

            return;
        }

        if (gameState == GameState.GAME_OVER)
        {
            // After the 2-second guard, a key starts a whole new game with a new environment.
            if (Time.time - tableTime > 2)
            {
                GameUI.self.CloseGameOverPanel();
                startNewGame(true);
            }
            return; 
        }
    }

    /// <summary>
    /// done is true for a player who reached the end, which also plays the jump clip, and false for
    /// one who died without respawn.
    /// </summary>
    public void setPlayerFinished(int id, bool done)
    {
        playersStats.setPlayerFinished(id);

        if (done)
            musicSound.playClip(ClipType.PLAYER_JUMP, -1);

    }

    protected bool canPlayNextRound()
    {
        return currentRound + 1 < roundsNumber;
    }


    /// <summary>
    /// Stats are reset rather than recreated, then the GUI is refreshed from them and a new
    /// environment is built. The same three-second countdown as in startNewGame applies.
    /// </summary>
    protected void playNextRound()
    {
        playersStats.reset();

        GameUI.self.GoFromSummaryToGameplayPanel();

        initGUI();
        initEnv();

        gameState = GameState.COUNT_DOWN;
        GameUI.self.OpenCountdownPanel();

        currentEnvironment.start();

        musicSound.playMusic(MusicType.LEVEL_1);
        StartCoroutine(scheduledSetPlay(3));
    }

    protected IEnumerator scheduledHideSpecial(int plId, int spec)
    {
        yield return new WaitForSeconds(1f);

        GameUI.self.SetPlayerSpecialIconState(plId, spec, false);
    }

    protected bool isMoveKey(MovementKey key)
    {
        return key == MovementKey.Left || key == MovementKey.Right || key == MovementKey.Up || key == MovementKey.Down;
    }

    /// <summary>
    /// Callers first check isMoveKey, so the LEFT fallback is not reached from the shown code.
    /// </summary>
    protected Direction mapKey(MovementKey key)
    {
        if (key == MovementKey.Left)
            return Direction.LEFT;
        if (key == MovementKey.Right)
            return Direction.RIGHT;
        if (key == MovementKey.Up)
            return Direction.TOP;
        if (key == MovementKey.Down)
            return Direction.BOTTOM;

        return Direction.LEFT;
    }

    /// <summary>
    /// tableTime starts the 2-second key guard at once, while the summary opens 0.7 seconds later.
    /// </summary>
    public void handleGameEnd()
    {
        tableTime = Time.time;

        gameState = GameState.SCORE_TABLE;

        //open summary screen

        Debug.Log("OPen Summary " + Time.time);

        StartCoroutine(scheduledOpenSummary(0.7f));
    }

    private IEnumerator scheduledOpenSummary(float time)
    {
        yield return new WaitForSeconds(time);

        // One entry is built per player index, holding place score, deaths, coins and total score.
        PlayerScoresEntry[] entries = new PlayerScoresEntry[currentPlayers];
        for (int ind = 0; ind < currentPlayers; ind++)
        {
            playersStats.sumTotalScores();
            entries[ind] = new PlayerScoresEntry(ind, playersStats.getPlaceScore(ind), playersStats.getDeaths(ind),
                playersStats.getCoins(ind), playersStats.getTotalScore(ind));
        }

        // currentRound is zero-based, so it is shown plus one.
        GameUI.self.OpenSummaryScreen(currentRound + 1, roundsNumber, entries);
        musicSound.playMusic(MusicType.END);
    }

    public void setPlaceScore(int pl, int scr)
    {
        playersStats.setPlaceScore(pl, scr);
        GameUI.self.MakeRainbow(pl);
    }

    /// <summary>
    /// Pushes each player's score, coins and deaths to the GUI and turns off all four special
    /// icons. Then it sends the special prices, clears rainbow effects and opens the gameplay panel
    /// after 0.3 seconds.
    /// </summary>
    protected void initGUI()
    {
        for (int ind = 0; ind < currentPlayers; ind++)
        {
            GameUI.self.SetPlayerScore(ind, playersStats.getScore(ind));
            GameUI.self.SetPlayerCurrency(ind, playersStats.getCoins(ind));
            GameUI.self.SetPlayerDeaths(ind, playersStats.getDeaths(ind));

            for (int a = 0; a < 4; a++)
                GameUI.self.SetPlayerSpecialIconState(ind, a, false);

        }

        // Fixed at four slots, matching the four icons per player.
        int[] prices = new int[4];

        for (int a = 0; a < specials.Length; a++)
        {
            prices[a] = specials[a].price;
        }
        GameUI.self.InitializePowerupsPanel(prices);
        GameUI.self.ClearRainbows();

        StartCoroutine(scheduledOpenGameplayUI(0.3f));

        Debug.Log("Initing GUI " + Time.time);
    }

    private IEnumerator scheduledOpenGameplayUI(float t)
    {
        yield return new WaitForSeconds(t);

        GameUI.self.OpenGameplayPanel();
    }

    public void increaseScore(int pl, int val)
    {
        playersStats.increaseScore(pl, val);
        GameUI.self.SetPlayerScore(pl, playersStats.getScore(pl));
        GameUI.self.SetPlayerCurrency(pl, playersStats.getCoins(pl));
    }

    public void increaseCoins(int pl, int val)
    {
        playersStats.increaseCoins(pl, val);
        GameUI.self.SetPlayerCurrency(pl, playersStats.getCoins(pl));
    }

    public void increaseDeaths(int pl)
    {
        playersStats.increaseDeaths(pl);
        GameUI.self.SetPlayerDeaths(pl, playersStats.getDeaths(pl));
    }

    /// <summary>
    /// The previous environment and all its players are destroyed before the new one is built at
    /// the origin.
    /// </summary>
    protected void initEnv()
    {
        if (currentEnvironment != null)
        {
            Destroy(currentEnvironment.gameObject);
        }

        GameObject envGO = Instantiate(envPrefab);
        currentEnvironment = envGO.GetComponent<Environment>();
        currentEnvironment.init(Vector3.zero, xsize, ysize, currentPlayers, this);
    }

    // Update is called once per frame
    void Update ()
    {
    }

    protected void handleInput()
    {
        bool left = false;
        bool right = false;
        bool up = false;
        bool down = false;
        bool leftH = false;
        bool rightH = false;

        for (int a = 0; a < inputHandlers.Length; a ++)
        {
            left |= inputHandlers[a].leftPressed();
            right |= inputHandlers[a].rightPressed();
            up |= inputHandlers[a].upPressed();
            down |= inputHandlers[a].downPressed();

            leftH |= inputHandlers[a].leftHold();
            rightH |= inputHandlers[a].rightHold();

            if (left)
            {
                currentEnvironment.handleInput(a, Direction.LEFT);
            }
            else if (right)
            {
                currentEnvironment.handleInput(a, Direction.RIGHT);
            }
            else if (up)
            {
                currentEnvironment.handleInput(a, Direction.TOP);
            }
            else if (down)
            {
                currentEnvironment.handleInput(a, Direction.BOTTOM);
            }
        }
    }
}
