// Stand-in for the Unity engine: the legacy Animation component, whose clip states advance with Time.time.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Plays named clips. Nothing is stepped per frame: each query first works out, from Time.time, which states
    /// have played through since, and starts the queued states in turn at the moment the previous ones ended.
    /// </summary>
    public sealed class Animation : Behaviour
    {
        // The clips by name, as Unity serializes them; Instantiate copies these lists to the clone.
        private AnimationClip m_Clip;
        private List<string> m_ClipNames = new List<string>();
        private List<AnimationClip> m_Clips = new List<AnimationClip>();
        // Play state, made on demand and not copied by Instantiate, so a clone gets states of its own.
        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        // Copies made by PlayQueued, in queue order; the playing one, if any, is first.
        private readonly Queue<AnimationState> m_Queued = new Queue<AnimationState>();

        /// <summary>The default clip; setting it also adds a state named after the clip, as the Inspector does.</summary>
        public AnimationClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                if (value != null && this[value.name] == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public bool isPlaying
        {
            get { return Playing(null); }
        }

        /// <summary>The state of that name, or null for an unknown name.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state = null;
                int index = m_ClipNames.IndexOf(name);
                if (index >= 0 && !m_States.TryGetValue(name, out state))
                {
                    state = new AnimationState(this, m_Clips[index], name);
                    m_States[name] = state;
                }
                return state;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            int index = m_ClipNames.IndexOf(newName);
            if (index >= 0)
            {
                m_ClipNames.RemoveAt(index);
                m_Clips.RemoveAt(index);
                m_States.Remove(newName);
            }
            m_ClipNames.Add(newName);
            m_Clips.Add(clip);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state != null ? state.clip : null;
        }

        public bool Play()
        {
            return m_Clip != null && Play(m_Clip.name);
        }

        /// <summary>
        /// Stops the other states and the queue. A state that is already playing goes on from where it is, as in
        /// Unity; an unknown name returns false.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            Refresh();
            foreach (AnimationState other in m_States.Values)
            {
                if (other != state)
                {
                    other.Halt();
                }
            }
            m_Queued.Clear();
            if (!state.m_Playing)
            {
                state.Begin(Time.time);
            }
            return true;
        }

        /// <summary>Without blending, a cross-fade is a plain Play.</summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>Queues a copy of the state that starts once everything else has stopped (at once if nothing plays).</summary>
        public AnimationState PlayQueued(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return null;
            }
            AnimationState copy = state.Copy();
            m_Queued.Enqueue(copy);
            Refresh();
            return copy;
        }

        public void Stop()
        {
            foreach (AnimationState state in m_States.Values)
            {
                state.Halt();
            }
            m_Queued.Clear();
        }

        /// <summary>Whether the state of that name, or a queued copy of it, plays.</summary>
        public bool IsPlaying(string name)
        {
            return name != null && Playing(name);
        }

        // Whether a state of that name plays, or any state for a null name.
        private bool Playing(string name)
        {
            Refresh();
            foreach (AnimationState state in m_States.Values.Concat(m_Queued))
            {
                if (state.m_Playing && (name == null || state.name == name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ends the states that have played through by now; when nothing plays any more, the next queued state
        /// starts at the time the last one ended.
        /// </summary>
        internal void Refresh()
        {
            float now = Time.time;
            float start = now;
            bool ended = false;
            foreach (AnimationState state in m_States.Values)
            {
                if (state.HasEnded(now))
                {
                    start = ended ? Mathf.Max(start, state.EndTime()) : state.EndTime();
                    ended = true;
                    state.Halt();
                }
            }
            while (m_Queued.Count > 0 && !m_States.Values.Any(s => s.m_Playing))
            {
                AnimationState next = m_Queued.Peek();
                if (!next.m_Playing)
                {
                    next.Begin(start);
                }
                if (!next.HasEnded(now))
                {
                    break;
                }
                start = next.EndTime();
                next.Halt();
                m_Queued.Dequeue();
            }
        }
    }
}
