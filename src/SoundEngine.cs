using UnityEngine;

public class SoundEngine : MonoBehaviour 
{
    /// <summary>
    /// Channel 0 carries the music.
    /// </summary>
    public AudioSource[] channels;

    public AudioClip[] musics;
    public AudioClip[] clips;
    public AudioClip jump;

    public void playMusic(MusicType type)
    {
        channels[0].clip = musics[(int)type];
        channels[0].loop = true;
        channels[0].Play();
    }

    /// <summary>
    /// Channel -1 plays the clip once over whatever is playing.
    /// </summary>
    public void playClip(ClipType type, int channel)
    {
        if (channel < 0)
        {
            channels[0].PlayOneShot(clips[(int)type]);
            return;
        }

        channels[channel].clip = clips[(int)type];
        channels[channel].Play();
    }

    public void playJump()
    {
        channels[0].PlayOneShot(jump);
    }
}
