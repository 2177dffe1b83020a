// Stand-in for the Unity engine: ParticleSystem and LineRenderer (state only; nothing is simulated or drawn).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool m_IsPlaying;

        /// <summary>A new system loops, as in Unity, so it plays on once started.</summary>
        public bool isPlaying
        {
            get { return m_IsPlaying; }
        }

        [System.Obsolete("startColor property is deprecated. Use main.startColor instead.")]
        public Color startColor { get; set; } = Color.white;

        public void Play()
        {
            m_IsPlaying = true;
        }
    }

    public sealed class LineRenderer : Renderer
    {
        // A new line renderer has two points, as in Unity.
        private readonly Vector3[] m_Positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }
    }
}
