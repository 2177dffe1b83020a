using UnityEngine;

/// <summary>
/// Empty placeholder object that AnimalMarkers are placed within as children.  This enables the marker to never be placed under
/// the siginificantly-less-sturdy globe object, and also allows us to do things like set individual colliders as active per
/// gameObject.
/// </summary>
public class AnimalMarkerAnchor : MonoBehaviour
{
    #region Inspector members
    /// <summary>
    /// Set in the inspector; AnimalMarkerManager matches anchors to animals by this value.
    /// </summary>
    [SerializeField] private GameEnums.eAnimal m_AnimalType;
    #endregion

    #region Properties
    public GameEnums.eAnimal AnimalType
    {
        get
        {
            return m_AnimalType;
        }
    }
    #endregion
}
