// Stand-in for UnityEngine.AudioSource and AudioClip (Unity audio): nothing is heard; playing state follows Time and every played clip is logged and listed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        int samples, frequency;

        AudioClip() { }

        // Length in seconds is lengthSamples / frequency.
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        // Stand-in only: the name of every clip played since the last reset, in order (the
        // source's object name when it has no clip).
        public static readonly List<string> PlayedClips = new List<string>();

        bool playing;
        float startTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        // True from Play until Stop, or until the clip has run its length (never for a loop or a
        // source without a clip).
        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (clip == null || loop) return true;
                return Time.time < startTime + clip.length;
            }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            playing = true;
            startTime = Time.time + delay;
            Record(clip, delay > 0 ? " after " + delay + " s" : "");
        }

        public void Stop()
        {
            if (playing) Debug.Log("[audio] stop " + gameObject.name);
            playing = false;
        }

        void Record(AudioClip c, string how)
        {
            string n = c != null ? c.name : gameObject.name;
            lock (PlayedClips) PlayedClips.Add(n);
            Debug.Log("[audio] play " + n + how);
        }

        public static void ResetStandIn() { lock (PlayedClips) PlayedClips.Clear(); }
    }
}
