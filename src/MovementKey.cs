/// <summary>
/// The four power-up keys follow the directions: GameEngine takes key - Special1 as the specials
/// index.
/// </summary>
public enum MovementKey
{
    Left, Right, Up, Down, Special1, Special2, Special3, Special4
}
