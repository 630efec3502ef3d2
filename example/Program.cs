using UnityEngine;
using System.Linq;

/// <summary>
/// The engine's part: loads the scene, then runs frames from the keys typed on standard input and
/// prints what the screen would show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameObject scene = Scene.load();
        Engine.Frame(0, null);
        System.Console.WriteLine(screen(scene));

        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            play(line);
            System.Console.WriteLine(screen(scene));
        }
    }

    /// <summary>
    /// Each character is a key in a frame of its own, then one second passes.
    /// </summary>
    public static void play(string line)
    {
        foreach (char key in line)
            Engine.Frame(0.25f, key.ToString());
        Engine.Frame(1, null);
    }

    /// <summary>
    /// The panels that are up and the maze: '#' a cell that cannot be entered, 'E' the exit, '+' a
    /// cross, '1'-'4' the players.
    /// </summary>
    public static string screen(GameObject scene)
    {
        Environment env = GameEngine.instance.currentEnvironment;
        Cell[] cells = env.gameObject.GetComponentsInChildren<Cell>();
        int width = cells.Max(c => (int)c.transform.position.x) + 1;
        char[][] maze = Enumerable.Range(0, cells.Length / width).Select(y => new char[width]).ToArray();

        foreach (Cell cell in cells)
        {
            char shown = !cell.canEnter(null) ? '#' : cell.isEndDoor() ? 'E' : cell.crossPanel.gameObject.activeSelf ? '+' : '.';
            maze[-(int)cell.transform.position.y][(int)cell.transform.position.x] = shown;
        }
        foreach (Player player in env.players.Where(p => p.isAlive()))
            maze[-(int)player.getCurrentCell().transform.position.y][(int)player.getCurrentCell().transform.position.x] = (char)('1' + player.playerIndex);

        return "panels: " + string.Join(", ", scene.GetComponentsInChildren<UIPanel>().Select(p => p.gameObject.name)) + "\n" +
            string.Join("\n", maze.Select(row => new string(row)));
    }
}
