// Stand-in for the Unity engine: AnimationState (a clip's play state, timed from Time.time), TrackedReference, WrapMode.
namespace UnityEngine
{
    public enum WrapMode
    {
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    /// <summary>A reference to engine-held data: it compares equal to null once the data is gone.</summary>
    public class TrackedReference
    {
        internal virtual bool IsAlive
        {
            get { return true; }
        }

        public static bool operator ==(TrackedReference x, TrackedReference y)
        {
            bool xNull = ReferenceEquals(x, null) || !x.IsAlive;
            bool yNull = ReferenceEquals(y, null) || !y.IsAlive;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(TrackedReference x, TrackedReference y)
        {
            return !(x == y);
        }
    }

    /// <summary>
    /// The state time is kept as a value fixed at some Time.time plus the time elapsed since, times the speed, so
    /// a speed of 0 freezes it. Once, Default and ClampForever states stop playing once they have played through
    /// (from the frame after they started); Loop and PingPong states play on.
    /// </summary>
    public sealed class AnimationState : TrackedReference
    {
        private readonly Animation m_Owner;
        private readonly AnimationClip m_Clip;
        private readonly string m_Name;
        private float m_Speed = 1f;
        private float m_Time;
        private float m_Since;
        private float m_StartedAt;
        internal bool m_Playing;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            m_Owner = owner;
            m_Clip = clip;
            m_Name = name;
        }

        internal override bool IsAlive
        {
            get { return m_Owner != null; }
        }

        public string name
        {
            get { return m_Name; }
        }

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public float length
        {
            get { return m_Clip.length; }
        }

        public WrapMode wrapMode { get; set; }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                m_Owner.Refresh();
                m_Time = Now();
                m_Since = Time.time;
                m_Speed = value;
            }
        }

        public float time
        {
            get
            {
                m_Owner.Refresh();
                return Now();
            }
            set
            {
                m_Owner.Refresh();
                m_Time = value;
                m_Since = Time.time;
            }
        }

        private float Now()
        {
            return m_Playing ? m_Time + (Time.time - m_Since) * m_Speed : m_Time;
        }

        /// <summary>A copy for the queue, with the same clip, name, speed and wrap mode.</summary>
        internal AnimationState Copy()
        {
            AnimationState copy = new AnimationState(m_Owner, m_Clip, m_Name);
            copy.m_Speed = m_Speed;
            copy.wrapMode = wrapMode;
            return copy;
        }

        internal void Begin(float at)
        {
            m_Playing = true;
            m_Time = 0f;
            m_Since = at;
            m_StartedAt = at;
        }

        internal void Halt()
        {
            m_Playing = false;
            m_Time = 0f;
        }

        /// <summary>The Time.time at which the state reaches its end (its start when the speed is negative).</summary>
        internal float EndTime()
        {
            if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || m_Speed == 0f)
            {
                return float.PositiveInfinity;
            }
            float end = m_Speed > 0f ? length : 0f;
            return m_Since + (end - m_Time) / m_Speed;
        }

        internal bool HasEnded(float now)
        {
            return m_Playing && now > m_StartedAt && now >= EndTime();
        }
    }
}
