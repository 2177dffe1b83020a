// Stand-in for the Unity engine: MonoBehaviour (the base of game scripts; coroutines).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield; the loop resumes it. Null on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!", this);
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        /// <summary>Stops the coroutine started with this very enumerator; another enumerator stops nothing.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.Stop(this, routine);
        }
    }
}
