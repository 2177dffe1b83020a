/*
 * Shows the goal foods as a row of tray icons and ticks them off as each is found. Init builds one
 * hidden icon per goal ramp at the matching anchor. ShowNextIcon reveals the icon at the current
 * index, and OnColorFound marks that icon with a checkmark and particles and then moves the index
 * on. Icons are therefore marked in list order, not by which colour was eaten.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

public class FeedingTray : Subject
{
    protected struct eTrayIcon
    {
        public Food m_Food;
        public GameObject m_Checkmark;
    }

    [SerializeField]
    protected Transform[] m_FoodAnchors;
    [SerializeField]
    protected GameObject[] m_Checkmarks;
    [SerializeField]
    protected ParticleSystem[] m_ParticleSystems;
    [SerializeField]
    private AudioClip m_OnColorFoundSFX;
    [SerializeField]
    private GameObject m_BackgroundContainer;

    /// <summary>
    /// Index of the next icon to mark; shared by OnColorFound and ShowNextIcon and only ever
    /// incremented.
    /// </summary>
    protected int m_CurrentIconIndex;
    protected List<eTrayIcon> m_Icons = new List<eTrayIcon>();
    
    public void Init (GameObject foodPrefab, List<Texture2D> goalColorRamps)
    {
        // Anchors, checkmarks and particle systems are indexed by the same i, so each array needs
        // at least as many entries as there are goal ramps.
        for (int i = 0; i < goalColorRamps.Count; i++)
        {
            GameObject foodGo = Instantiate(foodPrefab, m_FoodAnchors[i].position, m_FoodAnchors[i].rotation);
            Food food = foodGo.GetComponent<Food>();

            foodGo.transform.parent = m_FoodAnchors[i];
            foodGo.transform.localScale = Vector3.one;

            // The copy is tinted while active, then left inactive until ShowNextIcon reveals it.
            foodGo.SetActive(true);
            food.SetColorRamp(goalColorRamps[i]);
            foodGo.SetActive(false);

            foodGo.ChangeLayersRecursively("UI");
            InitPulseHint(foodGo);

            m_Checkmarks[i].SetActive(false);
            m_ParticleSystems[i].gameObject.SetActive(false);
            food.ShowTrayIconOutline = true;

            eTrayIcon icon = new eTrayIcon();
            icon.m_Food = food;
            icon.m_Checkmark = m_Checkmarks[i];
            m_Icons.Add(icon);
        }

        m_BackgroundContainer.SetActive(false);
    }

    public void OnColorFound ()
    {
        AudioManager.Instance.PlaySFX(m_OnColorFoundSFX);

        m_FoodAnchors[m_CurrentIconIndex].GetComponentInChildren<PulseHint>().StartPulsing(false, false, false);
        m_Icons[m_CurrentIconIndex].m_Checkmark.SetActive(true);
        m_ParticleSystems[m_CurrentIconIndex].gameObject.SetActive(true);
        m_ParticleSystems[m_CurrentIconIndex].Play();
        m_CurrentIconIndex++;
    }

    public void ShowNextIcon ()
    {
        m_BackgroundContainer.SetActive(true);
        m_Icons[m_CurrentIconIndex].m_Food.gameObject.SetActive(true);
    }

    protected void InitPulseHint (GameObject food)
    {
        // One pulse between half and full size, with no delay between loops.
        PulseHint pulseHint = food.AddComponent<PulseHint>();
        pulseHint.m_MaxScale = 1f;
        pulseHint.m_MinScale = 0.5f;
        pulseHint.m_NbPulse = 1;
        pulseHint.m_DelayBetweenLoop = 0f;
    }
}
