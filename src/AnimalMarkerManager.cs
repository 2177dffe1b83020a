using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is in charge of managing all the markers for the globe.
/// </summary>
public class AnimalMarkerManager : MonoBehaviour
{
    #region Constants
    private const string ANIMAL_MARKER_PREFAB_PATH = "Prefabs/MainMenu/AnimalMarker";
    #endregion

    #region Inspector members
    [SerializeField] private GlobeController m_GlobeController = null;
    [SerializeField] private AnimalMarker m_MarkerPrefab = null;
    [SerializeField] private List<AnimalMarkerAnchor> m_MarkerAnchors = new List<AnimalMarkerAnchor>();
    #endregion

    #region Private members
    private List<AnimalMarker> m_AnimalMarkers = new List<AnimalMarker>();
    #endregion

    #region Properties
    public List<AnimalMarker> AnimalMarkers
    {
        get
        {
            return m_AnimalMarkers;
        }
    }
    #endregion

    #region MonoBehaviour methods
    private void Awake()
    {
        InitializeMarkers();
    }
    #endregion

    /// <summary>
    /// Focus an gameobject that corresponds to the animal passed through, and hides the rest.
    /// </summary>
    /// <param name="animalType"></param>
    public void FocusAnimal(GameEnums.eAnimal animalType, float duration)
    {
        // Only the other markers are hidden; the focused marker keeps whatever alpha it has.
        foreach (AnimalMarker marker in m_AnimalMarkers)
        {
            if (marker.Data.AnimalType != animalType)
            {
                marker.Hide(duration);
            }
        }
    }

    /// <summary>
    /// Shows all the markers.
    /// </summary>
    public void UnfocusAnimals(float duration)
    {
        foreach (AnimalMarker marker in m_AnimalMarkers)
        {
            marker.Show(duration);
        }
    }

    /// <summary>
    /// When all the animals are discovered, all the markers shall be visible.
    /// </summary>
    public void SetAllAnimalsDiscovered(bool allAnimalsDiscovered)
    {
        // With false, every marker becomes unplayable and hidden, including discovered ones.
        foreach (AnimalMarker marker in m_AnimalMarkers)
        {
            marker.SetPlayable(allAnimalsDiscovered);
        }
    }

    /// <summary>
    /// This rereads all the animalsData and resets the markers.
    /// </summary>
    public void Refresh()
    {
        foreach (AnimalMarker marker in m_AnimalMarkers)
        {
            marker.Refresh();
        }
    }

    /// <summary>
    /// Gets the animal marker corresponding to the animal passed by argument.
    /// </summary>
    /// <returns>The animal marker.</returns>
    /// <param name="animal">Animal.</param>
    public AnimalMarker GetAnimalMarker(GameEnums.eAnimal animal)
    {
        foreach (AnimalMarker marker in m_AnimalMarkers)
        {
            // First match wins; null when no marker exists for the animal.
            if (marker.Data.AnimalType.Equals(animal))
            {
                return marker;
            }
        }
        return null;
    }

    /// <summary>
    /// Initializes the markers as children of the marker anchors.
    /// </summary>
    public void InitializeMarkers()
    {
        // Walks every enum value; animals without an anchor in m_MarkerAnchors get no marker.
        GameEnums.eAnimal[] animalValues = (GameEnums.eAnimal[])Enum.GetValues(typeof(GameEnums.eAnimal));
        foreach (GameEnums.eAnimal animal in animalValues)
        {
            AnimalMarkerAnchor markerAnchor = GetMarkerAnchor(animal);
            if (markerAnchor != null)
            {
                // A marker already placed under the anchor takes priority over the prefab.
                AnimalMarker animalMarker = markerAnchor.GetComponentInChildren<AnimalMarker>();
                // If the animal marker is null, someone forgot to set an animal marker asset as a child of the marker anchor.
                //  In this case, it will use the marker prefab.
                if (animalMarker == null)
                {
                    animalMarker = GameObject.Instantiate(m_MarkerPrefab);
                }
                if (animalMarker != null)
                {
                    // Data is assigned before SetLocalPosition because SetAnimalData sizes the
                    // collider that SetLocalPosition reads.
                    animalMarker.Data = AnimalDataManager.Instance.GetAnimalData(animal);
                    // worldPositionStays is false, so the marker keeps its local transform under
                    // the anchor.
                    animalMarker.transform.SetParent(markerAnchor.transform, false);
                    animalMarker.SetLocalPosition();
                    animalMarker.Globe = m_GlobeController;
                    m_AnimalMarkers.Add(animalMarker);
                }
            }
        }
    }

    /// <summary>
    /// Gets the marker anchor for the animal type passed through, or null if there is none.
    /// </summary>
    /// <returns>The marker anchor.</returns>
    /// <param name="animalType">The type of animal.</param>
    private AnimalMarkerAnchor GetMarkerAnchor(GameEnums.eAnimal animalType)
    {
        foreach (AnimalMarkerAnchor markerAnchor in m_MarkerAnchors)
        {
            if (markerAnchor.AnimalType == animalType)
            {
                return markerAnchor;
            }
        }

        return null;
    }
}
