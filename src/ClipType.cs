/// <summary>
/// Indexes SoundEngine.clips; Scene fills them in this order.
/// </summary>
public enum ClipType
{
    MUSIC, PLAYER_JUMP, PLAYER_EFFECT
}
