using UnityEngine;

/// <summary>
/// Animal part zone specific to Matching animals.
/// </summary>
public class MatchingAnimalPartZone : DraggableItemZone
{
	#region Fields

	protected const float Z_OFFSET = -6f;

	[SerializeField]
	private MatchingAnimal.eAnimalPartType m_Type;
	[SerializeField]
	private BudgeSprite m_Silhouette;
	[SerializeField]
	private GameObject m_AnimationTarget;

	private float m_InitialZ;

	private PulseObject m_PulseObject;

	#endregion

	#region Properties

	public GameObject AnimationTarget
	{
		get
		{
			return this.m_AnimationTarget;
		}
	}

	/// <summary>
	/// Gets the type.
	/// </summary>
	/// <value>
	/// The type.
	/// </value>
	public MatchingAnimal.eAnimalPartType Type
	{
		get
		{
			return this.m_Type;
		}
	}

	/// <summary>
	/// Gets the silhouette.
	/// </summary>
	/// <value>
	/// The silhouette.
	/// </value>
	public BudgeSprite Silhouette
	{
		get
		{
			return this.m_Silhouette;
		}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		this.InitPulse();
		this.SetInitialZ();
	}

	/// <summary>
	/// Pulse this instance.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> pulse.</param>
	public void Pulse(bool enabled)
	{
		if (enabled)
		{
			// A negative offset moves the zone toward the camera relative to its stored z, so the
			// pulsing silhouette draws over parts.
			this.SetZOffset(MatchingAnimalPartZone.Z_OFFSET); // So this is always on top of all items.
			this.m_PulseObject.StartPulse(0f);
		}
		else
		{
			// Zero returns the zone to the z captured by SetInitialZ, not to any other depth.
			this.SetZOffset(0f);
			this.m_PulseObject.StopPulse(false);
		}
	}

	/// <summary>
	/// Sets the offset of the z.
	/// </summary>
	/// <param name="offset">Offset from the initial z.</param>
	public void SetZOffset(float offset)
	{
		Vector3 pos = this.transform.position;
		// Offsets never accumulate: each call sets z to the initial z plus the given offset, so -6
		// twice still gives initial z minus 6.
		pos.z = this.m_InitialZ + offset;
		this.transform.position = pos;
	}

	/// <summary>
	/// Sets the initial z.
	/// </summary>
	public void SetInitialZ()
	{
		// Called again by the controller after the animal is reparented, so later offsets are
		// measured from the new position.
		this.m_InitialZ = this.transform.position.z;
	}

	/// <summary>
	/// Inits the pulse.
	/// </summary>
	protected void InitPulse()
	{
		// The pulse sits on the silhouette's parent, so a silhouette without a parent fails here
		// in Awake.
		this.m_PulseObject = this.m_Silhouette.transform.parent.gameObject.AddComponent<PulseObject>();
		this.m_PulseObject.m_DelayBetweenPulses = 0f;
	}

	#endregion
}
