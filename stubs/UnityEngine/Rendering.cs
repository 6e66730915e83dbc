// A plain stand-in for the Unity engine, written from the scripts' calls: sprites, sounds and an
// Animator that records its parameters. Nothing is drawn, played or animated; animation events are
// the host's to tie to the animator.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name) => new AudioClip { name = name };
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>What was played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    /// <summary>An event of a clip: the named method is called on the animator's object, a time after
    /// the trigger starts the clip (no trigger: the clip that plays from the start), again every
    /// repeat seconds when the clip loops.</summary>
    [Serializable]
    public class AnimationEvent
    {
        public string trigger, functionName;
        public float time, repeat;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>The triggers set, in order.</summary>
        public readonly List<string> triggers = new List<string>();
        [SerializeField] List<AnimationEvent> events = new List<AnimationEvent>();
        readonly List<(AnimationEvent e, double at)> due = new List<(AnimationEvent, double)>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Schedule(name);
        }

        /// <summary>Host only: ties a clip's event to this animator.</summary>
        public void AddEvent(string trigger, string functionName, float time, float repeat = 0) =>
            events.Add(new AnimationEvent { trigger = trigger, functionName = functionName, time = time, repeat = repeat });

        void Schedule(string trigger)
        {
            foreach (AnimationEvent e in events.Where(e => e.trigger == trigger)) due.Add((e, Time.timeDouble + e.time));
        }

        void Start() => Schedule(null);

        void Update()
        {
            foreach (var d in due.Where(d => d.at <= Time.timeDouble).ToList())
            {
                due.Remove(d);
                if (d.e.repeat > 0) due.Add((d.e, d.at + d.e.repeat));
                gameObject.SendMessage(d.e.functionName);
            }
        }
    }
}
