// Stand-in for the Unity engine's built-in components and assets that the scripts use: Camera,
// AudioSource, Animation, ParticleSystem, Renderer and the asset types. Sound, animation and
// particles have no content here: each one writes a line to standard output as it acts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public bool HasProperty(string propertyName)
        {
            // True only for colours set through SetColor; Unity answers from the properties the
            // shader declares.
            return colors.ContainsKey(propertyName);
        }

        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out var color) ? color : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }
    }

    public class Renderer : Component
    {
        public Material[] materials;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Unlike Unity, which needs the MainCamera tag, this returns the first active and
            // enabled Camera whatever its tag.
            get { return Engine.AllObjects().OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled); }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        /// <summary>
        /// A plain field here: it stays true after Play until Stop, whereas Unity's read-only
        /// isPlaying turns false once the clip ends.
        /// </summary>
        public bool isPlaying;

        static string NameOf(AudioClip audioClip)
        {
            return audioClip != null ? audioClip.name : "(none)";
        }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[audio] " + name + ": play " + NameOf(clip) + (loop ? " (loop)" : string.Empty));
        }

        public void Stop()
        {
            if (isPlaying)
                Console.WriteLine("[audio] " + name + ": stop " + NameOf(clip));
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip audioClip, float volumeScale = 1f)
        {
            Console.WriteLine("[audio] " + name + ": one-shot " + NameOf(audioClip));
        }
    }

    /// <summary>
    /// Plays its clip, or a clip added by name; playing until the clip's length has passed.
    /// </summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        public AnimationClip playing;
        public float playStarted;

        public bool isPlaying
        {
            get { return playing != null && Time.time < playStarted + playing.length; }
        }

        public void AddClip(AnimationClip animationClip, string newName)
        {
            animationClip.name = newName;
            clips.Add(animationClip);
        }

        public bool Play()
        {
            return Play(clip);
        }

        public bool Play(string animation)
        {
            return Play(clips.FirstOrDefault(c => c.name == animation));
        }

        bool Play(AnimationClip animationClip)
        {
            if (animationClip == null)
                return false;
            playing = animationClip;
            playStarted = Time.time;
            Console.WriteLine("[anim] " + name + ": play " + animationClip.name);
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public void Clear(bool withChildren = true)
        {
        }

        public void Play()
        {
            Console.WriteLine("[fx] " + name + ": play");
        }
    }
}
