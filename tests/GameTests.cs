/*
 * Runs the game end to end through xUnit tests, each on a fresh scene with no parallel runs, since
 * every test shares static instances such as GameEngine.instance and GameUI.self. The constructor
 * resets the engine, loads the scene, reads each player's key string and steps one frame. Tests
 * then feed input lines through Program.play and check the text screen, UI texts and player cells.
 * The path helper searches the maze breadth-first and turns the route into that player's keys, and
 * finishRound uses it to walk all four players out. The last three tests build the generator,
 * stats and mine objects directly.
 */
using UnityEngine;
using Xunit;
using System.Linq;
using System.Collections.Generic;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the example joins it: the scene from Scene, keys through Program.play.
/// </summary>
public class GameTests
{
    protected GameObject scene;
    /// <summary>
    /// One string per player, indexed by the integer value of a Direction, so keys[ind][(int)dir]
    /// is the key that moves player ind that way.
    /// </summary>
    protected string[] keys;

    /// <summary>
    /// Reset must come before Scene.load so no state leaks between tests, and the zero-length frame
    /// with no input runs once before any test acts.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        scene = Scene.load();
        keys = scene.GetComponent<InputManager>().keys;
        Engine.Frame(0, null);
    }

    protected Player player(int ind)
    {
        return GameEngine.instance.currentEnvironment.players[ind];
    }

    protected string panels()
    {
        // Only the first screen line lists the open panels, such as "panels: Gameplay, Countdown";
        // the maze rows follow it.
        return Program.screen(scene).Split('\n')[0];
    }

    protected void startGame()
    {
        // Two "1" lines pass the Main and Hints panels, and three empty lines run the countdown
        // into Gameplay.
        foreach (string line in new[] { "1", "1", "", "", "" })
            Program.play(line);
    }

    /// <summary>
    /// Keys that walk the player over floor to the nearest cell that goal accepts.
    /// </summary>
    protected string path(int ind, System.Func<Cell, bool> goal)
    {
        // Maps each reached cell to the keys that reach it from the player's cell, which maps to
        // "". Breadth-first order makes the first goal dequeued one with the fewest keys.
        Dictionary<Cell, string> seen = new Dictionary<Cell, string> { [player(ind).getCurrentCell()] = "" };
        Queue<Cell> queue = new Queue<Cell>(seen.Keys);

        while (queue.Count > 0)
        {
            Cell cell = queue.Dequeue();
            if (goal(cell))
                return seen[cell];
            // Saws and exit doors may be goals, but no route is extended through them.
            if (cell.isKiller() || cell.isEndDoor())
                continue;

            foreach (Direction dir in System.Enum.GetValues<Direction>())
            {
                Cell next = cell.getNeigbour(dir);
                // canEnter(null) tests the cell without any player; a null neighbour is past the
                // grid edge.
                if (next != null && next.canEnter(null) && !seen.ContainsKey(next))
                {
                    // For example, a cell two steps right of player 0's start gets "dd", because
                    // "d" moves player 0 right.
                    seen[next] = seen[cell] + keys[ind][(int)dir];
                    queue.Enqueue(next);
                }
            }
        }
        // Null when no reachable cell satisfies goal.
        return null;
    }

    protected void finishRound()
    {
        // Each path is computed only after the earlier players have moved, so player 0 exits first
        // and places first.
        for (int a = 0; a < 4; a++)
            Program.play(path(a, c => c.isEndDoor()));
    }

    [Fact]
    public void startShowsTheMainScreenAndPlaysMenuMusicBeforeAMaze()
    {
        Assert.Equal("panels: Main", panels());
        Assert.Equal(4, Program.screen(scene).Count(char.IsDigit));
        Assert.Equal("menu", GameEngine.instance.musicSound.channels[0].clip.name);
    }

    [Fact]
    public void menuShowsHintsThenCountsDownToPlay()
    {
        // On Main, a movement key changes nothing; only "1" advances.
        Program.play("w");
        Assert.Equal("panels: Main", panels());
        Program.play("1");
        Assert.Equal("panels: Hints", panels());
        Program.play("1");
        Assert.Equal("panels: Gameplay, Countdown", panels());
        Assert.False(GameEngine.instance.isPlaying());

        foreach (string line in new[] { "", "", "" })
            Program.play(line);
        Assert.Equal("panels: Gameplay", panels());
        Assert.True(GameEngine.instance.isPlaying());
    }

    [Fact]
    public void everyRoundHasANewMazeWithAnEmptyStartAndAReachableExit()
    {
        startGame();
        string[] maze = Program.screen(scene).Split('\n').Skip(1).ToArray();

        // The first six columns hold only floor or player digits, so the start zone is empty.
        Assert.All(maze, row => Assert.Matches("^[.1-4]{6}", row));
        // Column 20 is the exit column: rows 4 to 6 are 'E', and no other row is.
        string exitColumn = new string(maze.Select(row => row[20]).ToArray());
        Assert.Equal("EEE", exitColumn[4..7]);
        Assert.Equal(3, exitColumn.Count(c => c == 'E'));
        for (int a = 0; a < 4; a++)
            Assert.NotNull(path(a, c => c.isEndDoor()));

        finishRound();
        // Two empty lines and a "1" take the summary into the next round before the mazes are
        // compared.
        Program.play("");
        Program.play("");
        Program.play("1");
        Assert.NotEqual(maze, Program.screen(scene).Split('\n').Skip(1).ToArray());
    }

    [Fact]
    public void playersMoveWithTheirOwnKeysUntilAWallOrTheEdge()
    {
        startGame();
        Cell first = player(0).getCurrentCell();
        Cell second = player(1).getCurrentCell();

        // Player 0 cannot move left from its start. In "dh", each character is a separate key
        // press, so both players move right in one line.
        Program.play("a");
        Assert.Same(first, player(0).getCurrentCell());
        Program.play("dh");
        Assert.Same(first.getNeigbour(Direction.RIGHT), player(0).getCurrentCell());
        Assert.Same(second.getNeigbour(Direction.RIGHT), player(1).getCurrentCell());

        // A null right neighbour makes the comparison false, so this target is a cell before a
        // wall, not the grid edge.
        Program.play(path(0, c => !c.isKiller() && c.getNeigbour(Direction.RIGHT)?.canEnter(null) == false));
        Cell beforeWall = player(0).getCurrentCell();
        Program.play("d");
        Assert.Same(beforeWall, player(0).getCurrentCell());
    }

    [Fact]
    public void sawKillsPaysTheFirstDeathOnACellAndRespawnsAtTheFlagOnce()
    {
        startGame();
        Cell start = player(0).getCurrentCell();
        string toSaw = path(0, c => c.isKiller());

        // The expected reward comes from the path length with integer division; a 7-key path
        // expects "3".
        string money = (toSaw.Length / 3 + 1).ToString();
        Program.play(toSaw);
        Assert.Equal("1", GameUI.self.deathsTexts[0].text);
        Assert.Equal(money, GameUI.self.currencyTexts[0].text);
        Assert.Same(start, player(0).getCurrentCell());
        Assert.Same(GameEngine.instance.currentEnvironment.transform, player(0).transform.parent);
        // A second death on the same cell counts but pays nothing.
        Program.play(toSaw);
        Assert.Equal("2", GameUI.self.deathsTexts[0].text);
        Assert.Equal(money, GameUI.self.currencyTexts[0].text);

        // Tops the balance up to exactly 30, which "d3" spends to zero while setting the flag one
        // step right.
        GameEngine.instance.increaseCoins(0, 30 - int.Parse(money));
        Program.play("d3");
        Cell flagCell = player(0).getCurrentCell();
        Assert.Equal("0", GameUI.self.currencyTexts[0].text);

        string flagToSaw = path(0, c => c.isKiller());
        Program.play(flagToSaw);
        // The first death after the flag respawns there; the next goes back to start, bringing
        // deaths to 4.
        Assert.Same(flagCell, player(0).getCurrentCell());
        Program.play(flagToSaw);
        Assert.Same(start, player(0).getCurrentCell());
        Assert.Equal("4", GameUI.self.deathsTexts[0].text);
    }

    [Fact]
    public void exitEatsPlayersWhoScoreByPlaceThenTheTableOpens()
    {
        startGame();
        // Player 2 reaches the exit first and leaves play while the round goes on.
        Program.play(path(2, c => c.isEndDoor()));
        Assert.False(player(2).isAlive());
        Assert.True(GameUI.self.rainbows[2].activeSelf);
        Assert.Equal("panels: Gameplay", panels());

        Program.play(path(0, c => c.isEndDoor()) + path(1, c => c.isEndDoor()) + path(3, c => c.isEndDoor()));
        Assert.Equal("panels: Summary", panels());
        // Summary rows follow player index, and each shows that player's number plus one.
        Assert.StartsWith("player 3: place 1000,", GameUI.self.summaryRows[2].text);
        Assert.StartsWith("player 1: place 700,", GameUI.self.summaryRows[0].text);
        Assert.StartsWith("player 4: place 300,", GameUI.self.summaryRows[3].text);
    }

    [Fact]
    public void powerUpIsBoughtOnlyWhenCoinsSuffice()
    {
        startGame();
        // With no coins, "1" buys nothing.
        Program.play("1");
        Assert.False(player(1).isFrozen());
        Assert.Equal("0", GameUI.self.currencyTexts[0].text);

        GameEngine.instance.increaseCoins(0, 40);
        // Sends "1" straight to a quarter-second frame; 40 coins minus the cost leaves 10.
        Engine.Frame(0.25f, "1");
        Assert.Equal("10", GameUI.self.currencyTexts[0].text);
        Assert.True(GameUI.self.specialIcons[0].activeSelf);
        Assert.True(player(1).isFrozen() && player(3).isFrozen() && !player(0).isFrozen());
    }

    [Fact]
    public void iceBreaksUnderHitsInChangingDirectionsOrMelts()
    {
        startGame();
        GameEngine.instance.increaseCoins(0, 30);
        Program.play("1");
        Cell frozenAt = player(1).getCurrentCell();

        // Four hits in one direction leave the ice intact, while "fhf" alternates directions and
        // breaks it without moving player 1.
        Program.play("hhhh");
        Assert.True(player(1).isFrozen());
        Program.play("fhf");
        Assert.False(player(1).isFrozen());
        Assert.Same(frozenAt, player(1).getCurrentCell());
        Assert.True(player(2).isFrozen());

        // Player 2 got no hits, and its ice melts after two more empty lines.
        Program.play("");
        Program.play("");
        Assert.False(player(2).isFrozen());
    }

    [Fact]
    public void mineKillsAnotherPlayerWhoStepsOnIt()
    {
        startGame();
        GameEngine.instance.increaseCoins(0, 30);
        // Steps right and places a mine with "2" on that cell.
        Program.play("d2");
        Cell mined = player(0).getCurrentCell();

        // The route is found while player 0 stands on the mined cell; "ad" then moves player 0 off
        // it and back without it dying.
        Program.play(path(1, c => c == mined) + "ad");
        Assert.Equal("1", GameUI.self.deathsTexts[1].text);
        Assert.Equal("0", GameUI.self.deathsTexts[0].text);
        Assert.Same(mined, player(0).getCurrentCell());
    }

    [Fact]
    public void scannerShowsCrossesOnNeighbouringSaws()
    {
        startGame();
        GameEngine.instance.increaseCoins(0, 30);
        Assert.DoesNotContain("+", Program.screen(scene));

        // Walks to a safe cell beside a saw, then uses "4"; a "+" then appears on the screen.
        Program.play(path(0, c => !c.isKiller() && System.Enum.GetValues<Direction>().Any(d => c.getNeigbour(d)?.isKiller() == true)) + "4");
        Assert.Contains("+", Program.screen(scene));
    }

    [Fact]
    public void threeRoundsKeepTotalsThenGameOverStartsANewGame()
    {
        startGame();
        for (int round = 1; round <= 3; round++)
        {
            finishRound();
            Assert.Equal(round + " / 3", GameUI.self.roundText.text);
            // Player 0 exits first each round with no deaths or coins, so its total grows by 1000
            // per round.
            Assert.StartsWith("player 1: place 1000, deaths 0, coins 0, total " + round * 1000, GameUI.self.summaryRows[0].text);
            // Two empty lines and "1" leave the summary, then three empty lines run the countdown.
            foreach (string line in new[] { "", "", "1", "", "", "" })
                Program.play(line);
        }

        Assert.Equal("panels: GameOver", panels());
        // From GameOver, "1" starts a new game at the countdown, and the round counter returns to
        // "1 / 3".
        Program.play("1");
        Assert.Equal("panels: Gameplay, Countdown", panels());
        foreach (string line in new[] { "", "", "" })
            Program.play(line);
        finishRound();
        Assert.Equal("1 / 3", GameUI.self.roundText.text);
    }

    [Fact]
    public void mazeGeneratorKeepsTheStartEmptyFollowsWeightsAndCarvesRoutesToTheExit()
    {
        // Wall value 2 has weight 1 and value 1 has weight 0, so no 1 may appear.
        KeyValuePair<int, float>[] walls = { new KeyValuePair<int, float>(2, 1), new KeyValuePair<int, float>(1, 0) };
        int[,] maze = MazeGenerator.GenerateMaze(21, 11, walls, 1, 7, MazeCutoutSide.Left, 6, 10000);
        MazeGenerator.InsertMazeExit(maze, 3, 3);

        int[] column(int x) => Enumerable.Range(0, 11).Select(y => maze[x, y]).ToArray();
        // Columns 0 to 5 stay all floor.
        Assert.All(Enumerable.Range(0, 6), x => Assert.All(column(x), v => Assert.Equal(0, v)));
        Assert.DoesNotContain(1, maze.Cast<int>());
        Assert.Equal(new[] { 3, 3, 3 }, column(20)[4..7]);

        // The route is the only way through the walls: flood the floor from the start zone.
        HashSet<(int, int)> reached = new HashSet<(int, int)> { (0, 0) };
        Queue<(int x, int y)> queue = new Queue<(int x, int y)>(reached);
        while (queue.Count > 0)
        {
            var (x, y) = queue.Dequeue();
            foreach (var (nx, ny) in new[] { (x - 1, y), (x + 1, y), (x, y - 1), (x, y + 1) })
                if (nx >= 0 && nx < 21 && ny >= 0 && ny < 11 && maze[nx, ny] != 2 && reached.Add((nx, ny)))
                    queue.Enqueue((nx, ny));
        }
        // (20, 5) is the middle of the three exit cells.
        Assert.Contains((20, 5), reached);

        int[,] straight = MazeGenerator.GenerateMaze(21, 11, walls, 1, 7, MazeCutoutSide.Left, 6, 0);
        // With the last argument 0, each column from 6 to 19 has exactly one floor cell.
        Assert.All(Enumerable.Range(6, 14), x => Assert.Single(Enumerable.Range(0, 11), y => straight[x, y] == 0));
    }

    [Fact]
    public void statsSumPlaceScoresOfAllRoundsAndKeepCoinsOverRounds()
    {
        PlayersStats stats = new GameObject("Stats").AddComponent<PlayersStats>();
        // Adds 5 coins, as getCoins later shows.
        stats.increaseScore(0, 5);
        stats.setPlaceScore(0, 1000);
        stats.setPlayerFinished(0);
        stats.sumTotalScores();
        // A second sum does not double the round: 1000 place plus 5 coins gives 1005.
        stats.sumTotalScores();
        Assert.Equal(1005, stats.getTotalScore(0));

        stats.reset();
        stats.setPlaceScore(0, 700);
        stats.sumTotalScores();
        // After reset, only the new 700 is added, giving 1705, while the 5 coins and the cleared
        // finished flag show what reset keeps and drops.
        Assert.Equal(1705, stats.getTotalScore(0));
        Assert.Equal(5, stats.getCoins(0));
        Assert.False(stats.playerFinished(0));
    }

    [Fact]
    public void mineSparesItsSpawnerForAMomentOnly()
    {
        Mina mina = new GameObject("Mina").AddComponent<Mina>();
        Player spawner = new GameObject("Player").AddComponent<Player>();
        mina.setSpawnedBy(spawner);

        Assert.False(mina.shouldKill(spawner));
        Assert.True(mina.shouldKill(new GameObject("Player").AddComponent<Player>()));
        // After half a second, the mine no longer spares its spawner.
        Engine.Frame(0.5f, null);
        Assert.True(mina.shouldKill(spawner));
    }
}
