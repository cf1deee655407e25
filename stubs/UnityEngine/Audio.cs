// Plain stand-in for the Unity engine (not Unity itself): AudioClip and AudioSource (timing only, no sound).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? samples / (float)frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;
        float startTime;

        /// <summary>
        /// Play makes no sound. isPlaying only checks elapsed Time.time against the clip length,
        /// unlike Unity's real playback.
        /// </summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time < startTime + clip.length);
        public void Play()
        {
            if (clip == null) return;
            playing = true; startTime = Time.time;
        }
        public void Stop() => playing = false;
        internal override void OnCloned() { playing = false; }
    }
}
