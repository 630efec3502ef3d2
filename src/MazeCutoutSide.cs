/// <summary>
/// Names the maze side left empty; it has one value, Left.
/// </summary>
public enum MazeCutoutSide
{
    Left
}
