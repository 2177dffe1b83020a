using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps objects alive from one minigame view to the next: a persistent object is moved under the
/// controller, with the scene setup it stands in (the sounds animals stay on that setup's anchors),
/// so it outlives the view that made it, until a later view takes it over. What the controller
/// still holds when the sequence ends is destroyed.
/// </summary>
public class CustomGameplayController : GameplayController
{
    private readonly Dictionary<string, GameObject> m_PersistentObjects = new Dictionary<string, GameObject>();

    public void AddPersistentObject(string key, GameObject persistentObject)
    {
        SceneSetup sceneSetup = persistentObject.GetComponentInParent<SceneSetup>();
        (sceneSetup != null ? sceneSetup.gameObject : persistentObject).transform.parent = transform;
        m_PersistentObjects[key] = persistentObject;
    }

    /// <summary>
    /// Null when nothing is kept under that key.
    /// </summary>
    public T GetPersistentObject<T>(string key) where T : Object
    {
        GameObject persistentObject;
        m_PersistentObjects.TryGetValue(key, out persistentObject);
        return persistentObject as T;
    }

    protected override void EndSequence()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        m_PersistentObjects.Clear();

        base.EndSequence();
    }
}
