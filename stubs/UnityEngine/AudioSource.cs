// Stand-in for AudioSource, AudioClip and AudioListener: no sound is made. A source holds what it plays;
// it counts as playing for the clip's length in unscaled game time (a looping Play until Stop). The clips
// are blank placeholders, so their length is 0.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float playEnd;
        float oneShotEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get
            {
                float now = Time.unscaledTime;
                return (playing && ((loop && clip != null) || now < playEnd)) || now < oneShotEnd;
            }
        }

        // The engine plays nothing on a disabled source.
        public void Play()
        {
            if (!isActiveAndEnabled)
                return;
            playing = true;
            playEnd = Time.unscaledTime + (clip != null ? clip.length : 0f);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!isActiveAndEnabled || clip == null)
                return;
            oneShotEnd = System.Math.Max(oneShotEnd, Time.unscaledTime + clip.length);
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = 0f;
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
