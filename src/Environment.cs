/*
 * Builds and runs one round. init creates the terrain from a generated maze and spawns one player
 * per index at that index's start cell. The GameEngine passes input and power-up requests in, and
 * this class forwards them to the players. Players report deaths and finishes back to it, and it
 * turns them into score, deaths, place points and finished flags on the GameEngine. Once every
 * player is either finished or out for good, it asks the GameEngine to end the round.
 */
using UnityEngine;
using System.Collections.Generic;

public class Environment : MonoBehaviour 
{
    public List<Player> players;
    public GameObject playerPrefab;
    public GameObject terrainPrefab;

    protected Terrain currentTerrain;

    protected int currentLevel = 0;

    public LevelsData levelsData;

    public SoundEngine envSounds;

    protected List<Cell> deathCells;

    protected GameEngine gameEngine;

    /// <summary>
    /// finished counts only players who reached the end and picks their place score, while
    /// donePlayers also counts players who died without respawn and decides when the round ends.
    /// </summary>
    protected int finished = 0;
    protected int donePlayers = 0;

    protected bool playing = false;

    /// <summary>
    /// Indexed by finishing order: the first finisher gets 1000, the fourth 300, so at most four
    /// finishes can be scored.
    /// </summary>
    protected int[] finishScores = { 1000, 700, 500, 300};

    public void init(Vector3 pos, int x, int y, int playersNum, GameEngine gameE)
    {
        gameEngine = gameE;

        GameObject terr = Instantiate(terrainPrefab, this.transform);
        currentTerrain = terr.GetComponent<Terrain>();
        
        currentTerrain.transform.position = pos;

        // Must run before getMaze, which reads the weight tables this builds.
        levelsData.init();

        deathCells = new List<Cell>();

        int[,] arr = getMaze(x, y);
        // The terrain has to be built from the maze before start cells can be asked for below.
        currentTerrain.init(arr);

        players = new List<Player>();

        for (int ind = 0; ind < playersNum; ind++)
        {
            GameObject plGo = Instantiate(playerPrefab);
            Cell startCell = currentTerrain.getStartCell(ind);

            Player pl = plGo.GetComponent<Player>();
            players.Add(pl);
            pl.init(startCell, ind, this);
            pl.transform.parent = this.transform;
        }
    }

    public void playJump()
    {
        envSounds.playJump();
    }

    /// <summary>
    /// Creates a fresh player object in the same list slot. If a flag was saved for this player,
    /// the flag's cell replaces the start cell and the flag is cleared, so a flag serves one
    /// respawn.
    /// </summary>
    protected void respawnPlayer(int plInd)
    {
        GameObject plGo = Instantiate(playerPrefab);
        Cell startCell = currentTerrain.getStartCell(plInd);

        if (gameEngine.hasStartFlag(plInd))
        {
            startCell = gameEngine.getStartFlag(plInd).getCell();
            gameEngine.setLastFlag(plInd, null);
        }

        Player newPl = plGo.GetComponent<Player>();
        players[plInd] = newPl;
        newPl.init(startCell, plInd, this);
        newPl.transform.parent = this.transform;
        // start is called at once because respawns happen while the round is already running.
        newPl.start();
    }

    /// <summary>
    /// Score is paid only for the first death on a given cell. For example, a player who passed 7
    /// cells gets 7 / 3 + 1 = 3. Deaths are counted every time.
    /// </summary>
    public void onPlayerDied(Player pl, bool shouldRespawn = true)
    {
        if (!deathCells.Contains(pl.getCurrentCell()))
        {
            deathCells.Add(pl.getCurrentCell());

            int score = pl.getPassedCellsNumber() / 3 + 1;

            Debug.Log("New money: " + score);

            gameEngine.increaseScore(pl.playerIndex, score);
        }

        gameEngine.increaseDeaths(pl.playerIndex);

        // Without respawn the player counts as done but not as a finisher, so it takes no place
        // score.
        if (shouldRespawn)
            respawnPlayer(pl.playerIndex);
        else
        {
            donePlayers++;

            gameEngine.setPlayerFinished(pl.playerIndex, false);

            if (donePlayers == players.Count)
            {
                gameEngine.handleGameEnd();
            }
        }
    }

    protected int[,] getMaze(int x, int y)
    {
        // The seed is Random.value scaled by 65000 and truncated, and the weight table comes from
        // the level at currentLevel.
        int[,] arr = MazeGenerator.GenerateMaze(x, y, levelsData.getLevel(currentLevel), 3, (int)(Random.value * 65000), 
            MazeCutoutSide.Left, 6, 10000);
        MazeGenerator.InsertMazeExit(arr, 3, 3);

        return arr;
    }

    protected void placeExit(int[,] arr)
    {
        //find the "must pass lines"

        for (int i = arr.GetLength(0) - 1; i >= 0; i--)
        {
            int cellInd = arr.GetLength(1) / 2 + (int)(Random.value * 6 - 3);

            int spin = Random.value < 0.5f ? 1 : -1;

            for (int j = 0; j < arr.GetLength(1); j++)
            {
                if (arr[i, cellInd] == 0)
                {
                    arr[i, cellInd] = 3;
                    return;
                }

                cellInd += spin;

                if (cellInd > arr.GetLength(1) - 1)
                    cellInd = 0;
                else
                    if (cellInd < 0)
                    cellInd = arr.GetLength(1) - 1;
            }
        }
    }

    protected int[,] getDummyMaze(int xx, int yy)
    {
        int[,] arr = new int[xx, yy];

        for (int j = 0; j < arr.GetLength(1); j++)
        {
            for (int i = 0; i < arr.GetLength(0); i++)
            {
                if (j > 5)
                    arr[i, j] = getRandomVal();
                else
                    arr[i, j] = 0;
            }
        }

        return arr;
    }

    protected int getRandomVal()
    {
        if (Random.value < 0.5f)
            return 0;

        return Random.value < 0.5f ? 1 : 2;
    }
	
    public void handleInput(int player, Direction dir)
    {
        // Dead players and players who cannot move at the moment ignore the input.
        if (players[player].isAlive() && players[player].canMove())
        {
            Debug.Log("Handle "  + player + " " + dir + " " + Time.time);
            players[player].handleMove(dir);
        }
    }

	public void increaseCoins(int playerId, int val)
	{
        gameEngine.increaseCoins(playerId, val);
	}

	public void handleSpecial(int player, SpecialType type)
    {
        // Dead or frozen players cannot use power-ups. GameEngine charges neither.
        if (players[player].isAlive() && !players[player].isFrozen())
        {
            if (type == SpecialType.FREEZER)
            {
                freezePlayers(player);
            }
            else
            {
                if (type == SpecialType.MINE)
                {
                    players[player].spawnMine();
                }
                else
                {
                    if (type == SpecialType.FLAG)
                    {
                        players[player].spawnFlag();
                    }
                    else if (type == SpecialType.SCANER)
                    {
                        players[player].showScanner();
                    }
                }
            }
        }
    }

	public void start()
    {
        playing = true;

		for (int i = 0; i < players.Count; i ++)
        {
            players[i].start();
        }
    }

	/// <summary>
	/// True only while this round has started and the GameEngine is in its gameplay state, so the
	/// countdown keeps it false.
	/// </summary>
	public bool isPlaying()
    {
        return playing && gameEngine.isPlaying();
    }

    public void handlePlayerFinished(int player)
    {
        // finished is read before it is incremented, so the first finisher takes finishScores[0].
        gameEngine.setPlaceScore(player, finishScores[finished]);

        donePlayers++;

        finished++;

        gameEngine.setPlayerFinished(player, true);

        if (donePlayers == players.Count)
        {
            gameEngine.handleGameEnd();
        }
    }

    public void setLastFlag(int ind, Flag fl)
    {
        gameEngine.setLastFlag(ind, fl);
    }

    /// <summary>
    /// Every other player who is alive and not already frozen is frozen, and exceptId, the user of
    /// the power-up, is never frozen.
    /// </summary>
    protected void freezePlayers(int exceptId)
    {
        for(int a = 0; a < players.Count; a++)
        {
            if (a != exceptId)
                if (!players[a].isFrozen())
                    if (players[a].isAlive())
                        players[a].setFrozen();
        }
    }
}
