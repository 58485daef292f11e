// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): no sound is made, the state
// is kept; a clip "plays" for its length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        float playStart = float.NaN, playEnd, oneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying => enabled && (Time.time < oneShotEnd || (clip != null && playStart <= Time.time && (loop || Time.time < playEnd)));

        public void Play() => PlayDelayed(0);

        // The clip counts as playing from the call, the delay included.
        public void PlayDelayed(float delay)
        {
            playStart = Time.time;
            playEnd = Time.time + delay + (clip == null ? 0 : clip.length);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && enabled)
                oneShotEnd = System.Math.Max(oneShotEnd, Time.time + clip.length);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }
}

// MenuLocaliser names this namespace; nothing in it is called.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
