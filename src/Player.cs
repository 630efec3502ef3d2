/*
 * Moves one player between neighbouring cells of the maze and applies what it meets there: the
 * cell's content and mines through consume, death on killer cells, and a win through a ChildItem.
 * init must come before start. canMove reports whether a move may be made: the player has started,
 * the environment is playing and jumpTime has passed since the last jump. Power-ups act on the
 * current cell. Mines and flags are instantiated under it, and freezing attaches a Lod whose hits
 * must remove it before the player moves again.
 */
using UnityEngine;

/// <summary>
/// One player in the maze. A dead player's object goes and Environment spawns a new one.
/// </summary>
public class Player : MonoBehaviour 
{
    public int playerIndex;

    public GameObject minePrefab;
    public GameObject flagPrefab;
    public GameObject lodPrefab;

    /// <summary>
    /// Indexed by PlayerEffect.
    /// </summary>
    public ParticleSystem[] effects;

    public float jumpTime = 0.2f;

    protected Environment env;
    protected Cell currentCell;
    protected Lod lod;

    protected bool alive = true;
    protected bool started = false;
    protected int passedCells = 0;
    protected float lastJump;

    public void init(Cell start, int index, Environment environment)
    {
        playerIndex = index;
        env = environment;
        currentCell = start;
        // Each player stands at its own slot of the start cell, so players sharing a cell don't
        // overlap.
        transform.position = start.playerPositions[index].position;
    }

    public void start()
    {
        started = true;
    }

    public bool isAlive()
    {
        return alive;
    }

    public bool canMove()
    {
        // With a jump at time 1.0 and a jumpTime of 0.2, canMove stays false until 1.2.
        return started && env.isPlaying() && Time.time - lastJump >= jumpTime;
    }

    public void handleMove(Direction dir)
    {
        // A frozen player hits the ice instead of moving.
        if (isFrozen())
        {
            // The move's direction goes to the ice instead; once checkHit returns true the ice is
            // removed, but this move is still spent without moving.
            if (lod.checkHit(dir))
                removeLod();
            return;
        }

        Cell next = currentCell.getNeigbour(dir);
        // The edge of the maze (null) or a cell that refuses this player ends the move with
        // nothing changed.
        if (next == null || !next.canEnter(this))
            return;

        // The old cell hears of the leaving before currentCell moves on.
        currentCell.handleLeft(this);
        currentCell = next;
        lastJump = Time.time;
        LeanTween.move(gameObject, next.playerPositions[playerIndex].position, jumpTime);
        env.playJump();
        passedCells++;

        next.consume(this);
        // Mines are checked after the cell's content; once the player is no longer alive, the
        // remaining mines are skipped.
        foreach (Mina mina in next.gameObject.GetComponentsInChildren<Mina>())
            if (alive)
                mina.consume(this);

        // A killer cell kills after the move into it, with the splash facing the direction of
        // entry.
        if (next.isKiller())
        {
            next.showSplash(playerIndex, dir);
            handleDied(true);
        }
    }

    public Cell getCurrentCell()
    {
        return currentCell;
    }

    public int getPassedCellsNumber()
    {
        return passedCells;
    }

    public void handleDied(bool respawn)
    {
        alive = false;
        GameEngine.instance.handleShake();
        env.onPlayerDied(this, respawn);
        Destroy(gameObject);
    }

    public void handleWon(ChildItem child)
    {
        LeanTween.move(gameObject, child.destPos.position, jumpTime);
        alive = false;
        env.handlePlayerFinished(playerIndex);
        // Destroyed only after jumpTime, so the move to the mouth can finish first.
        Destroy(gameObject, jumpTime);
    }

    public void playEffect(PlayerEffect effect)
    {
        effects[(int)effect].Play();
        GameEngine.instance.playPlayerEffect();
    }

    public void setFrozen()
    {
        lod = Instantiate(lodPrefab, this.transform).GetComponent<Lod>();
        lod.show(this);
    }

    public bool isFrozen()
    {
        return lod != null;
    }

    public void removeLod()
    {
        Destroy(lod.gameObject);
        lod = null;
    }

    public void spawnMine()
    {
        // The mine lives under the cell and remembers which player laid it.
        Instantiate(minePrefab, currentCell.transform).GetComponent<Mina>().setSpawnedBy(this);
    }

    /// <summary>
    /// A player has one flag at a time: the earlier one goes.
    /// </summary>
    public void spawnFlag()
    {
        Flag old = GameEngine.instance.getStartFlag(playerIndex);
        if (old != null)
            old.hide();

        Flag flag = Instantiate(flagPrefab, currentCell.transform).GetComponent<Flag>();
        flag.init(playerIndex, currentCell);
        env.setLastFlag(playerIndex, flag);
    }

    public void showScanner()
    {
        // Checks all four neighbours; a cross shows only on those that kill.
        foreach (Direction dir in System.Enum.GetValues<Direction>())
        {
            Cell cell = currentCell.getNeigbour(dir);
            if (cell != null && cell.isKiller())
                cell.showCross();
        }
    }
}
