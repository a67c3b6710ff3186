// Stand-in for the engine's (Unity's) sprite, animation, sound and particle parts: SpriteRenderer,
// Sprite, Animator, AudioSource, AudioClip and ParticleSystem. They draw, animate and sound nothing:
// they keep what the scripts tell them, for the host to read. Not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the triggers set so far, in order, for the host to read.</summary>
        public readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [SerializeField] float sourceVolume = 1;
        float playedAt;
        bool playing;

        /// <summary>Stand-in only: the clip of the last PlayOneShot.</summary>
        public AudioClip lastOneShot;

        public float volume { get => sourceVolume; set => sourceVolume = Mathf.Clamp01(value); }

        /// <summary>A clip that does not loop has stopped once its length has passed.</summary>
        public bool isPlaying => playing && (loop || clip == null || Time.time - playedAt < clip.length);

        public void Play()
        {
            playing = true;
            playedAt = Time.time;
        }

        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip oneShot) => lastOneShot = oneShot;
    }

    public class ParticleSystem : Component
    {
        enum State { Stopped, Playing, Paused }
        State state;

        public bool isPlaying => state == State.Playing;
        public bool isStopped => state == State.Stopped;
        public bool isPaused => state == State.Paused;

        public void Play() => state = State.Playing;
        public void Stop() => state = State.Stopped;
        public void Pause() => state = State.Paused;
    }
}
