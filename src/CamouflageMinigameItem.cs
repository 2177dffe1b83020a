using UnityEngine;

/// <summary>
/// A hidden animal of the camouflage search. Its sprite (by default the item's own renderer) can be
/// hidden while a hint over it fades out.
/// </summary>
public class CamouflageMinigameItem : CustomSearchCountItem
{
    [SerializeField] private Renderer m_AnimalSprite;

    protected override void Awake()
    {
        base.Awake();
        if (m_AnimalSprite == null)
        {
            m_AnimalSprite = GetComponent<Renderer>();
        }
    }

    public void SetAnimalSpriteState(bool isVisible)
    {
        if (m_AnimalSprite != null)
        {
            m_AnimalSprite.enabled = isVisible;
        }
    }
}
