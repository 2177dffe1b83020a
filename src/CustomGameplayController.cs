using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps objects alive from one minigame view to the next: a persistent object is moved under the
/// controller, so it outlives the view that made it, until a later view takes it over. Those still
/// held when the sequence ends are destroyed.
/// </summary>
public class CustomGameplayController : GameplayController
{
    private readonly Dictionary<string, GameObject> m_PersistentObjects = new Dictionary<string, GameObject>();

    public void AddPersistentObject(string key, GameObject obj)
    {
        obj.transform.parent = transform;
        m_PersistentObjects[key] = obj;
    }

    /// <summary>
    /// Null when nothing is kept under that key.
    /// </summary>
    public T GetPersistentObject<T>(string key) where T : Object
    {
        GameObject obj;
        m_PersistentObjects.TryGetValue(key, out obj);
        return obj as T;
    }

    protected override void EndSequence()
    {
        foreach (GameObject obj in m_PersistentObjects.Values)
        {
            if (obj != null && obj.transform.parent == transform)
            {
                Destroy(obj);
            }
        }
        m_PersistentObjects.Clear();

        base.EndSequence();
    }
}
