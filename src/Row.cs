/// <summary>
/// One line of the maze, linked to the lines above and below it.
/// </summary>
public class Row
{
    public Cell[] cells;
    public Row upper;
    public Row lower;

    /// <summary>
    /// Null past the edge of the maze.
    /// </summary>
    public Cell getCellNeigbour(Cell cell, Direction dir)
    {
        int x = System.Array.IndexOf(cells, cell);

        if (dir == Direction.LEFT)
            return x > 0 ? cells[x - 1] : null;
        if (dir == Direction.RIGHT)
            return x < cells.Length - 1 ? cells[x + 1] : null;

        Row other = dir == Direction.TOP ? upper : lower;
        return other != null ? other.cells[x] : null;
    }
}
