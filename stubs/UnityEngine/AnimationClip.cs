// Stand-in for the Unity engine: Motion and AnimationClip (a named clip of a given length; no curves).
namespace UnityEngine
{
    public class Motion : Object
    {
    }

    public sealed class AnimationClip : Motion
    {
        /// <summary>In seconds. Settable in the stand-in only, so tests and prefab builders can make clips.</summary>
        public float length { get; set; }

        /// <summary>Stand-in only: the blank clip Resources.Load gives for a missing clip; of length 0, it ends at once.</summary>
        public static AnimationClip Placeholder(string name)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            return clip;
        }
    }
}
