/*
 * Loops a list of music tracks starting from a random one and offers two buttons. One mutes or
 * unmutes the music by volume, and the other turns a rumble sound's AudioSource on or off. Each
 * button flips a bool and swaps its sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicOnOff : MonoBehaviour {

    public Sprite musicOn;
    public Sprite musicOff;
    public Image musicButton;
    public GameObject musicSource;
    public AudioClip[] tracks;
    private int trackIndex;
    private AudioSource musicAudio;

    public Sprite rumbleOn;
    public Sprite rumbleOff;
    public Image rumbleButton;
    public GameObject rumbleSource;

    private bool musicPlay = true;
    private bool rumblePlay = true;

    private AudioSource rumbleAudio;

	// Use this for initialization
	void Start () 
    {
        musicAudio = musicSource.GetComponent<AudioSource>();
        // The integer Range excludes its upper bound, so the start index is a valid position in
        // tracks.
        trackIndex = Random.Range(0, tracks.Length);
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(!musicAudio.isPlaying)
        {
            // PlayOneShot plays at a volume scale of 0.3, and the index then wraps. Example: with
            // 3 tracks, index 2 plays and becomes 0.
            musicAudio.PlayOneShot(tracks[trackIndex], .3f);
            trackIndex = (trackIndex + 1) % tracks.Length;
        }
	}

    /// <summary>
    /// Disabling the component silences the rumble entirely, unlike the music's volume mute.
    /// </summary>
    public void rumbleClick()
    {
        AudioSource rumbleAudio = rumbleSource.GetComponent<AudioSource>();
        if (rumblePlay)
        {
            rumblePlay = false;
            rumbleButton.sprite = rumbleOff;
            rumbleAudio.enabled = false;
        }
        else
        {
            rumblePlay = true;
            rumbleButton.sprite = rumbleOn;
            rumbleAudio.enabled = true;
        }
    }

    /// <summary>
    /// Muting sets volume rather than stopping, so tracks keep advancing in Update while silent.
    /// </summary>
    public void musicClick()
    {
        AudioSource musicAudio = musicSource.GetComponent<AudioSource>();
        if (musicPlay)
        {
            musicPlay = false;
            musicButton.sprite = musicOff;
            musicAudio.volume = 0;
        }
        else
        {
            musicPlay = true;
            musicButton.sprite = musicOn;
            musicAudio.volume = 1;
        }
    }
}
