using UnityEngine;

/// <summary>
/// Menu music, lowered during play. An object of the first scene, kept across scenes like Prefs.
/// </summary>
public class MusicController : MonoBehaviour
{
    public static MusicController Music;

    public AudioClip menuMusic;
    public float lowVolumeLevel = 0.3f;

    private AudioSource source;

    private void Awake()
    {
        if (Music == null)
        {
            Music = this;
        }
        else if (Music != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        source = GetComponent<AudioSource>();
    }

    // Not started again while it plays.
    public void BG_menu()
    {
        if (source.isPlaying)
            return;
        source.clip = menuMusic;
        source.Play();
    }

    public void lowVolume()
    {
        source.volume = lowVolumeLevel;
    }

    public void fullVolume()
    {
        source.volume = 1;
    }
}
