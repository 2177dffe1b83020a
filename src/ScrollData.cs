using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items of a scrolling list: one prefab per item, in order.
/// </summary>
public class ScrollData : MonoBehaviour
{
    public List<GameObject> m_Items = new List<GameObject>();
}
