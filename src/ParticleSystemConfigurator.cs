/*
 * On Awake, optionally sets the particle system's start color to one entry picked at random from a
 * serialized list, logging an error and changing nothing if the system or the list is missing or
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemConfigurator : MonoBehaviour
{
    [SerializeField]  private ParticleSystem            m_ParticleSystem;
    [SerializeField]  private bool                      m_RandomizeStartColor;
    [SerializeField]  private List<Color>               m_RandomColors    = new List<Color> { Color.blue, Color.green, Color.red };
    
    
    private void Awake()
    {
        ConfigureParticleSystem();
    }


    private void ConfigureParticleSystem()
    {
        if(m_RandomizeStartColor)
        {
            RandomizeStartColor(m_ParticleSystem, m_RandomColors);
        }
    }

    private void RandomizeStartColor(ParticleSystem particleSystem, List<Color> possibleColors)
    {
        if (particleSystem == null)
        {
            Debug.LogError("particleSystem is null.", gameObject);
            return;
        }

        if (possibleColors == null || possibleColors.Count == 0)
        {
            Debug.LogError("possibleColors is null (or uninitialized).", gameObject);
            return;
        }

        // The integer Range leaves out its upper bound, so with the three default colors the index
        // is 0, 1 or 2, each equally likely.
        int randomIndex = Random.Range(0, possibleColors.Count);
        Color randomColor = possibleColors[randomIndex];
        particleSystem.startColor = randomColor;
    }
}
