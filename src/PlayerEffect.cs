/// <summary>
/// Indexes Player.effects; BOMB, its only value, is 0.
/// </summary>
public enum PlayerEffect
{
    BOMB
}
