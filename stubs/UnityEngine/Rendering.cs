// Stand-in for the Unity engine (not Unity's code): renderers and sprites with names only (the art
// is blank), Animator clips that send their events, and particle systems that live a while.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Animator : Behaviour
    {
        private class Clip
        {
            public string trigger, animationEvent;
            public float length;
        }

        private List<Clip> clips = new List<Clip>();
        private Clip playing;
        private float endTime;

        /// <summary>Host side: a clip that a trigger starts (null: the entry clip, started on enable)
        /// and that sends its event to the scripts of this object after its length.</summary>
        public void AddClip(string trigger, float length, string animationEvent = null) =>
            clips.Add(new Clip { trigger = trigger, length = length, animationEvent = animationEvent });

        public void SetTrigger(string name) => Play(clips.FirstOrDefault(c => c.trigger == name));

        /// <summary>No clip here depends on a bool, so there is nothing to keep.</summary>
        public void SetBool(string name, bool value) { }

        internal override void Wake() => Play(clips.FirstOrDefault(c => c.trigger == null));

        private void Play(Clip clip)
        {
            if (clip == null) return;
            playing = clip;
            endTime = Time.time + clip.length;
        }

        internal void Tick()
        {
            if (playing == null || Time.time < endTime) return;
            string animationEvent = playing.animationEvent;
            playing = null;
            if (animationEvent != null) Engine.SendMessage(gameObject, animationEvent);
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        private float startTime;

        internal override void Wake() => startTime = Time.time;

        public bool IsAlive() => Time.time < startTime + duration;
    }
}
