using UnityEngine;

/// <summary>
/// The cells of one maze, a Row per line.
/// </summary>
public class Terrain : MonoBehaviour 
{
    public GameObject cellPrefab;

    protected Row[] rows;

    public void init(int[,] maze)
    {
        rows = new Row[maze.GetLength(1)];

        for (int y = 0; y < rows.Length; y++)
        {
            rows[y] = new Row();
            rows[y].cells = new Cell[maze.GetLength(0)];

            if (y > 0)
            {
                rows[y].upper = rows[y - 1];
                rows[y - 1].lower = rows[y];
            }

            for (int x = 0; x < maze.GetLength(0); x++)
            {
                GameObject cellGo = Instantiate(cellPrefab, this.transform);
                cellGo.transform.localPosition = new Vector3(x, -y, 0);

                rows[y].cells[x] = cellGo.GetComponent<Cell>();
                rows[y].cells[x].init(rows[y], maze[x, y]);
            }
        }
    }

    /// <summary>
    /// The first column, with the four players' rows spread over the height.
    /// </summary>
    public Cell getStartCell(int ind)
    {
        return rows[(2 * ind + 1) * rows.Length / 8].cells[0];
    }
}
