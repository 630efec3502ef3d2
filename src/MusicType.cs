/// <summary>
/// Indexes SoundEngine.musics; playMusic plays the chosen one looped on channel 0.
/// </summary>
public enum MusicType
{
    DEFAULT, LEVEL_1, END
}
