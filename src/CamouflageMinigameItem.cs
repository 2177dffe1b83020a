using UnityEngine;

/// <summary>
/// A hidden animal of the camouflage search. Its sprite can be hidden while a hint over it fades
/// out.
/// </summary>
public class CamouflageMinigameItem : CustomSearchCountItem
{
    [SerializeField] private Renderer m_AnimalSprite;

    public void SetAnimalSpriteState(bool isVisible)
    {
        m_AnimalSprite.enabled = isVisible;
    }
}
