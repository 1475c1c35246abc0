using UnityEngine;

/// <summary>
/// Plays the click sound. An object of the first scene, kept across scenes like Prefs.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Sound;

    public AudioClip click;

    private AudioSource source;

    private void Awake()
    {
        if (Sound == null)
        {
            Sound = this;
        }
        else if (Sound != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        source = GetComponent<AudioSource>();
    }

    public void Click()
    {
        source.clip = click;
        source.Play();
    }
}
