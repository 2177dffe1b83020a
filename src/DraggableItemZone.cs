/*
 * Marks a drop area for DraggableItem by exposing an anchor transform to snap to and the required
 * BoxCollider2D, which is cached in Awake for overlap tests.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class DraggableItemZone : MonoBehaviour
{
  [SerializeField]
  private Transform m_Anchor;
  private BoxCollider2D m_Collider;

  public Transform Anchor { get { return m_Anchor; } }
  public BoxCollider2D Collider { get { return m_Collider; } }

  protected virtual void Awake()
  {
    m_Collider = gameObject.GetComponent<BoxCollider2D>();
  }
}
