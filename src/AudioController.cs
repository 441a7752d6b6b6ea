using UnityEngine;

/// <summary>
/// The "Audio"-tagged object: menu music and the button click.
/// </summary>
public class AudioController : MonoBehaviour {
    public static AudioController Instance;
    public AudioSource menuAudio;
    public AudioSource buttonAudio;

    void Awake () {
        Instance = this;
    }

    public void PlayMenuAudio () {
        // Keeps the music going instead of restarting it.
        if (!menuAudio.isPlaying) {
            menuAudio.Play ();
        }
    }

    public void StopMenuAudio () {
        menuAudio.Stop ();
    }

    public void PlayButton () {
        buttonAudio.Play ();
    }
}
