/*
 * Hands out instances of one prefab, reusing recycled objects before creating new ones, and keeps
 * each object it creates or takes back parented under this pool.
 */
using System.Collections.Generic;

using TelraTia.Extensions;

using UnityEngine;

public class ResourcePool : MonoBehaviour
{
    public GameObject m_Prefab;

    protected List<GameObject> m_Pool = new List<GameObject>();

    public GameObject GetResource(bool isActive = true)
    {
        GameObject resourceGo;

        if (m_Pool.Count > 0)
        {
            resourceGo = m_Pool[0];
            m_Pool.Remove(resourceGo);
            // Only reused objects get ResetLocalValues; fresh instances keep whatever the prefab
            // and the new parent give them.
            resourceGo.transform.ResetLocalValues();
        }
        else
        {
            resourceGo = Instantiate(m_Prefab);
            resourceGo.transform.parent = transform;
        }

        resourceGo.gameObject.SetActive(isActive);

        return resourceGo;
    }

    public void RecycleResource(GameObject resource, bool isActive = true)
    {
        resource.gameObject.SetActive(isActive);
        resource.transform.parent = transform;
        // There is no duplicate check, so recycling one object twice lets two GetResource calls
        // return that same object.
        m_Pool.Add(resource);
    }

}
