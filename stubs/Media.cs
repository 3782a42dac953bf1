// Stand-in for the Unity engine: animator bools, renderers, and sound. Sound cannot be played here,
// so an AudioSource prints what would sound; clips and sprites are named placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        float level = 1f;
        public AudioClip clip { get; set; }

        public float volume
        {
            get => level;
            set
            {
                level = value;
                Console.WriteLine($"volume: {gameObject.name} {value:0.##}");
            }
        }

        public void Play() => Console.WriteLine($"music: {clip.name}");
        public void Pause() => Console.WriteLine($"music: {clip.name} paused");
        public void UnPause() => Console.WriteLine($"music: {clip.name} resumed");
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"sound: {clip.name}");
    }
}
