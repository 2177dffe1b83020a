// Stand-in for the Unity engine: the UnityEngine.UI namespace, which src imports but does not use.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
    }
}
