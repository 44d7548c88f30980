// A stand-in for the Unity engine: sprites, sounds and animation, kept as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
        public int sortingOrder { get; set; }
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every clip played, with its source, for the host to read and clear.</summary>
        public static readonly List<(AudioSource source, AudioClip clip)> played = new List<(AudioSource, AudioClip)>();

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played.Add((this, clip));
        }
    }

    public class Animator : Behaviour
    {
        private readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public bool GetBool(string name) => triggers.Contains(name);
    }
}
