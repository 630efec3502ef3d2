using System.Collections.Generic;

/// <summary>
/// Builds the maze values, indexed [x, y]. The start zone and the carved routes are empty (0), so
/// the exit can always be reached without walls or saws.
/// </summary>
public static class MazeGenerator
{
    public static int[,] GenerateMaze(int width, int height, KeyValuePair<int, float>[] weights, int paths, int seed,
        MazeCutoutSide cutoutSide, int cutoutSize, int maxSteps)
    {
        System.Random random = new System.Random(seed);
        int[,] maze = new int[width, height];

        float sum = 0;
        foreach (KeyValuePair<int, float> weight in weights)
            sum += weight.Value;

        // Only the left side is cut out: its first cutoutSize columns stay empty.
        for (int x = cutoutSize; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                float pick = (float)random.NextDouble() * sum;
                int a = 0;
                while (a < weights.Length - 1 && pick >= weights[a].Value)
                {
                    pick -= weights[a].Value;
                    a++;
                }
                maze[x, y] = weights[a].Key;
            }
        }

        for (int p = 0; p < paths; p++)
            carvePath(maze, random, cutoutSize - 1, random.Next(height), maxSteps);

        return maze;
    }

    /// <summary>
    /// A random walk forward, up or down to the middle cell of the last column. After maxSteps
    /// steps it goes straight on.
    /// </summary>
    private static void carvePath(int[,] maze, System.Random random, int x, int y, int maxSteps)
    {
        int lastX = maze.GetLength(0) - 1;
        int middle = maze.GetLength(1) / 2;

        for (int step = 0; x < lastX || y != middle; step++)
        {
            int move = step < maxSteps ? random.Next(3) : 0;

            if (x == lastX)
                y += y < middle ? 1 : -1;
            else if (move == 0)
                x++;
            else
                y = System.Math.Clamp(y + (move == 1 ? -1 : 1), 0, maze.GetLength(1) - 1);

            maze[x, y] = 0;
        }
    }

    /// <summary>
    /// The size cells around the middle of the last column become the exit.
    /// </summary>
    public static void InsertMazeExit(int[,] maze, int exitType, int size)
    {
        int first = maze.GetLength(1) / 2 - size / 2;

        for (int y = first; y < first + size; y++)
            maze[maze.GetLength(0) - 1, y] = exitType;
    }
}
