/*
 * Scene setup for the matching minigame, dividing Bezier paths into equal sections. On Awake the
 * section count comes from configuration, falling back to the inspector value, and the ratio table
 * is built. PathPositionRatios and the section count are therefore only final after Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MatchingMinigameSceneSetup : SceneSetup
{
	protected const string MAX_PARTS_ON_SCREEN_KEY = "MatchingMaxPartsOnScreen";

	#region Getters/Setters
	public BezierPath[] Paths
	{
		get { return m_Paths; }
	}

	public int NbPathSections
	{
		get { return m_NbPathSections; }
	}

	public float[] PathPositionRatios
	{
		get { return m_PathPositionRatios; }
	}

	public Transform OffscreenAnchor
	{
		get { return m_OffscreenAnchor; }
	}

	public float UnusedPartScale
	{
		get { return m_UnusedPartScale; }
	}
	#endregion

	#region Members -- do not reference directly
	[SerializeField] private BezierPath[] m_Paths;
	[SerializeField] private int m_NbPathSections;
	[SerializeField] private Transform m_OffscreenAnchor;
	[SerializeField] private float m_UnusedPartScale;
	private float[] m_PathPositionRatios;

	#endregion

	#region Methods
	protected void Awake()
	{
		// Reads MatchingMaxPartsOnScreen, using the inspector value as the default.
		m_NbPathSections = ConfigurationManager.Instance.GetIntValue(MAX_PARTS_ON_SCREEN_KEY, m_NbPathSections);

		InitPathPositionRatios();
	}

	// Calculates how long a partial path item will be to fit the set number of items on the path		
	public float GetPathSubsectionLength(BezierPath path)
	{
		float pathSubsectionLength = 0;

		if (path != null && m_NbPathSections > 0)
		{
			// A path of length 12 with 4 sections gives 3; a null path or a count of zero or less
			// gives 0.
			pathSubsectionLength = path.Length / m_NbPathSections;
		}

		return pathSubsectionLength;
	}
		
	//Initializes the ratio of the length ratios of the path sub sections		
	protected void InitPathPositionRatios()
	{
		if (m_NbPathSections <= 0) 
		{
			return;
		}

		foreach (BezierPath path in m_Paths)
		{
			if (path != null)
			{
				path.PreCalculatePoints();

				// Builds N+1 evenly spaced ratios, so 4 sections give 0, 0.25, 0.5, 0.75 and 1.
				// The array is rebuilt with the same values for each non-null path, and it stays
				// null when no path is set.
				m_PathPositionRatios = new float[m_NbPathSections + 1];

				for (int i = 0; i <= m_NbPathSections; i++)
				{
					m_PathPositionRatios[i] = (float)i / (float)m_NbPathSections;
				}
			}
		}
	}
	#endregion
}
