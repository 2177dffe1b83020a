using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Matching controller.
/// </summary>
public class MatchingController : SubjectObserver
{
	#region Fields

	#region Constants

	private const float ON_COMPLETE_VOICEOVER_PREVENTION_DURATION = 15f;

	private const string TOUCH_SFX = "EVMEVANCC_IG_PieceFinger";
	private const string SNAP_POSITION_SFX = "EVMEVANCC_IG_PieceSnapPosition";
	private const string SNAP_BACK_POSITION_SFX = "EVMEVANCC_IG_PieceSnapBack";

	private const float PATH_MOVE_SPEED = 2f;

	private const float DELAY_BETWEEN_VOS = 15f;

	#endregion

	[SerializeField]
	private MatchingPathGenerator m_MatchingPathGenerator;

	[SerializeField]
	private float m_InactivityInterval = 5f; // In seconds.
	[SerializeField]
	private MoveToTargetHint m_InactivityHint;

	[SerializeField]
	private UIButton m_NextButton;
	[SerializeField]
	private RevealNextButton m_RevealNextButton;

	[SerializeField]
	private AudioClip m_PieceExpand;
	[SerializeField]
	private AudioClip m_PieceCollapse;

	private Timer m_OnCompleteVoiceoverPreventionTimer;

	private Timer m_InactivityTimer;

	private List<MatchingAnimalPart> m_AnimalParts = new List<MatchingAnimalPart>();

	private Dictionary<MatchingAnimal.eAnimalPartType, int> m_PartCounts = new Dictionary<MatchingAnimal.eAnimalPartType, int>();
	private List<MatchingAnimalPart> m_PartsUsed = new List<MatchingAnimalPart>();

	private MatchingAnimal m_MatchingAnimal;

	private bool m_Completed = true;

	private Timer m_VOTimer = new Timer(DELAY_BETWEEN_VOS);

	#endregion

	#region Properties

	/// <summary>
	/// Gets the parts used.
	/// </summary>
	/// <value>
	/// The parts used.
	/// </value>
	public List<MatchingAnimalPart> PartsUsed
	{
		get
		{
			return this.m_PartsUsed;
		}
	}

	#endregion

	#region Events

	/// <summary>
	/// On Complete Event.
	/// </summary>
	private event MatchingEventDelegate m_OnComplete;

	#endregion

	#region Methods

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected void Awake()
	{
		this.m_VOTimer.IsHandlingPauseManager = true;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected void Update()
	{
		this.UpdateTimers();
	}

	/// <summary>
	/// Responds to subject notifications.
	/// </summary>
	/// <param name="subject">The subject observed.</param>
	/// <param name="args">Arguments passed from the subject.</param>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		MatchingAnimalPart animalPart = subject as MatchingAnimalPart;
		if (animalPart != null && args is DraggableItem.eState)
		{
			// A complete animal shows no hint; the timer restarts when a part leaves it.
			if (!this.m_Completed)
			{
				this.m_InactivityTimer.Start();
			}

			DraggableItem.eState state = (DraggableItem.eState)args;
			switch (state)
			{
				case DraggableItem.eState.DRAG_START:
					this.OnPartDragStarted(animalPart);
					break;
				case DraggableItem.eState.DRAG_ENDED_INSIDE_ZONE:
					this.OnPartDraggedInsideZone(animalPart);
					break;
				case DraggableItem.eState.DRAG_ENDED_OUTSIDE_ZONE:
					this.OnPartDraggedOutsideZone(animalPart);
					break;
				case DraggableItem.eState.SNAPPED_TO_ZONE_ANCHOR:
					this.OnSnappedToZoneAnchor(animalPart);
					break;
			}
		}
	}

	/// <summary>
	/// Initialize the controller with the specified matching animal.
	/// </summary>
	/// <param name="matchingAnimal">Matching animal.</param>
	public void Initialize(MatchingMinigameSceneSetup sceneSetup, MatchingAnimal matchingAnimal, MatchingEventDelegate onComplete = null, bool randomizePartPlacement = true)
	{
		// Store reference to matching animal animal.
		this.m_MatchingAnimal = matchingAnimal;

		// Assigned with "=" rather than "+=", so calling Initialize again drops earlier complete
		// handlers; the next-button handler below is still added again.
		this.m_OnComplete = delegate()
		{
			this.m_NextButton.SetActive(false);
		};

		this.m_OnComplete += delegate()
		{
			this.ToggleUnusedParts(false);
		};

		// Add specified on complete delegate.
		this.m_OnComplete += onComplete;

		// Register delegate that fires when the next button is pressed.
		if (this.m_NextButton != null)
		{
			// Fires only through the next button; reaching completion alone does not invoke
			// m_OnComplete.
			this.m_NextButton.ButtonFiredResponse += delegate()
			{
				if (this.m_OnComplete != null)
				{
					this.m_OnComplete();
				}
			};
		}

		// Stop if no matching animal, will not work without it.
		if (this.m_MatchingAnimal == null)
		{
			Debug.LogError("MatchingAnimal is null.", this.gameObject);
			return;
		}

		// Initialize part counts.
		MatchingAnimal.eAnimalPartType[] partTypes = (MatchingAnimal.eAnimalPartType[])System.Enum.GetValues(typeof(MatchingAnimal.eAnimalPartType));
		// Every enum value gets a zero entry first, so the "+= 1" below never meets a missing key;
		// a second Initialize would throw on the duplicate Add.
		foreach (MatchingAnimal.eAnimalPartType partType in partTypes)
		{
			this.m_PartCounts.Add(partType, 0);
		}

		if (randomizePartPlacement)
		{
			List<MatchingAnimalPart> unorderedParts = new List<MatchingAnimalPart>();
			List<MatchingAnimalPart> orderedParts = new List<MatchingAnimalPart>();
			unorderedParts.AddRange(this.m_MatchingAnimal.Parts);
			// Reorders the parts so that, where possible, no two neighbours share a type; an empty
			// Parts list throws at this index.
			int randomIndex = Random.Range(0, unorderedParts.Count);
			orderedParts.Add(unorderedParts[randomIndex]);
			unorderedParts.RemoveAt(randomIndex);
			while (unorderedParts.Count > 0)
			{
				// Each pick excludes the type of the part just placed; when only that type
				// remains, it is picked anyway.
				MatchingAnimalPart orderedPart = this.GetRandomAvailablePart(unorderedParts, orderedParts[orderedParts.Count - 1].Type);
				orderedParts.Add(orderedPart);
				unorderedParts.Remove(orderedPart);
			}

			this.m_MatchingAnimal.Parts.Clear();
			this.m_MatchingAnimal.Parts.AddRange(orderedParts);
		}

		// Register for notifications from matching animal parts.
		foreach (MatchingAnimalPart animalPart in this.m_MatchingAnimal.Parts)
		{
			// Register controller to listen to matching animal part.
			animalPart.RegisterObserver(this);
			this.m_AnimalParts.Add(animalPart);
			animalPart.Animal = this.m_MatchingAnimal;

			// Store reference to matching animal part zone.
			MatchingAnimalPartZone zone = this.m_MatchingAnimal.GetZone(animalPart.Type);
			// Captured after any earlier moves so Pulse offsets start from the zone's current
			// depth.
			zone.SetInitialZ();

			// Add matching animal zones to matching animal part target zone reference.
			animalPart.m_TargetZones.Add(zone);
			this.m_PartCounts[animalPart.Type] += 1;
		}

		this.InitializeInactivityTimer();

		// Check completion.
		this.m_Completed = true;
		this.CheckCompletion();

		// Initialize the path generator
		this.m_MatchingAnimal.transform.SetParent(sceneSetup.AnimalAnchor, false);
		// Runs after parenting so the parts are positioned against the scene setup's anchors, not
		// the animal's old transform.
		this.m_MatchingPathGenerator.SetInitialPartPositions(sceneSetup, this.m_AnimalParts);
	}

	/// <summary>
	/// Starts the inactivity timer.
	/// </summary>
	public void StartInactivityTimer()
	{
		if (this.m_InactivityTimer != null)
		{
			this.m_InactivityTimer.Start();
		}
	}

	/// <summary>
	/// Gets a random part from the given list excluding the given animal part type
	/// </summary>
	/// <returns>A random part.</returns>
	/// <param name="partList">The list of parts from which to choose.</param>
	/// <param name="partTypeToExclude">The part type to exluce.</param>
	public MatchingAnimalPart GetRandomAvailablePart(List<MatchingAnimalPart> partList, MatchingAnimal.eAnimalPartType? partTypeToExclude = null)
	{
		if (partList == null || partList.Count == 0)
		{
			return null;
		}

		List<MatchingAnimalPart> filteredList = new List<MatchingAnimalPart>();
		foreach (MatchingAnimalPart animalPart in partList)
		{
			// With no type given nothing passes this test, so the list stays empty and the
			// fallback picks from all parts.
			if (partTypeToExclude.HasValue && !animalPart.Type.Equals(partTypeToExclude.Value))
			{
				filteredList.Add(animalPart);
			}
		}

		// Falls back to the whole list when every part has the excluded type, so a part is always
		// returned for a non-empty list.
		return filteredList.Count > 0 ? filteredList[Random.Range(0, filteredList.Count)] : partList[Random.Range(0, partList.Count)];
	}

	#region Completion

	/// <summary>
	/// Check the completion state of the matching minigame.
	/// </summary>
	private void CheckCompletion()
	{
		this.OnCompleted(this.m_MatchingAnimal.AllZonesOccupied());
	}

	#endregion

	#region Hints

	/// <summary>
	/// Initializes the inactivity timer.
	/// </summary>
	private void InitializeInactivityTimer()
	{
		this.m_InactivityTimer = new Timer(this.m_InactivityInterval);
		this.m_InactivityTimer.IsHandlingPauseManager = true;
		this.m_InactivityTimer.m_OnDone = this.ShowInactivityHint;
    }

	#endregion

	#region Callbacks

	/// <summary>
	/// Raises the completed event.
	/// </summary>
	/// <param name="isComplete">If set to <c>true</c> is complete.</param>
	private void OnCompleted(bool isComplete = true)
	{
		// Check for state change.
		if (this.m_Completed != isComplete)
		{
			this.m_Completed = isComplete;

			// If completed...
			if (this.m_Completed)
			{
				// No hint is shown while the animal is full; the else branch restarts it when a
				// part is removed.
				this.m_InactivityTimer.Stop();

				this.ShowNextButton();

				// The done voiceover plays at most once per 15 s window, even if the animal keeps
				// being completed and broken.
				if (this.m_OnCompleteVoiceoverPreventionTimer == null || !this.m_OnCompleteVoiceoverPreventionTimer.IsStarted)
				{
					this.m_OnCompleteVoiceoverPreventionTimer = new Timer(ON_COMPLETE_VOICEOVER_PREVENTION_DURATION);
					this.m_OnCompleteVoiceoverPreventionTimer.IsHandlingPauseManager = true;
					this.m_OnCompleteVoiceoverPreventionTimer.Start();

					// ShowNextButton above can also play this same VO under its own 15 s timer.
					VOController.Instance.PlayVO(VOData.EVMEVANCC_MATCHINGPARTS_DONE);
				}
			}
			else
			{
				this.m_InactivityTimer.Restart();
                this.HideNextButton();
            }
		}
	}

	/// <summary>
	/// Called when [part drag started].
	/// </summary>
	/// <param name="part">Part.</param>
	private void OnPartDragStarted(MatchingAnimalPart part)
	{
		this.m_MatchingPathGenerator.OnPartDragStarted(part);
		AudioManager.Instance.PlaySFX(TOUCH_SFX, false, 0);
		AudioManager.Instance.PlaySFX(this.m_PieceExpand);	

		// If corresponding part is the same type as this part and has no part, update outline
		this.UpdateTargetZoneOutline(part);
	}

	/// <summary>
	/// Raises the part dragged inside zone event.
	/// </summary>
	/// <param name="part">Part.</param>
	private void OnPartDraggedInsideZone(MatchingAnimalPart part)
	{
		AudioManager.Instance.PlaySFX(SNAP_POSITION_SFX, false, 0);

		// Locate corresponding animal part zone.
		MatchingAnimalPartZone animalPartZone = this.m_MatchingAnimal.GetZone(part.Type);

		// See if there is an animal part already snapped to the zone.
		MatchingAnimalPart previousAnimalPart = this.m_MatchingAnimal.GetPartInZone(animalPartZone);

		this.m_MatchingPathGenerator.OnPartDraggedInsideZone(part, previousAnimalPart);

		// Set animal part in zone
		this.m_MatchingAnimal.SetPartInZone(animalPartZone, part);

		// Show animal part in corresponding part zone.
		if (!string.IsNullOrEmpty(part.SilhouetteSpriteName))
		{
			animalPartZone.Silhouette.SwitchSprite(part.SilhouetteSpriteName);
		}

		// Add to parts used, if it isn't already there and the part being added is not the same as the previous part
		if (!this.m_PartsUsed.Contains(part) && previousAnimalPart != part)
		{
			this.m_PartsUsed.Add(part);
		}

		// Check for completion to trigger onComplete.
		this.CheckCompletion();
	}

	/// <summary>
	/// Raises the part dragged outside zone event.
	/// </summary>
	/// <param name="part">Part.</param>
	private void OnPartDraggedOutsideZone(MatchingAnimalPart part)
	{
		this.m_MatchingPathGenerator.OnPartDraggedOutsideZone(part);

		AudioManager.Instance.PlaySFX(SNAP_BACK_POSITION_SFX, false, 0f);
		AudioManager.Instance.PlaySFX(this.m_PieceCollapse);

		// Locate corresponding animal part zone.
		MatchingAnimalPartZone animalPartZone = this.m_MatchingAnimal.GetZone(part.Type);

		// Determine if any animal part was attached before release.
		MatchingAnimalPart partInZone = this.m_MatchingAnimal.GetPartInZone(animalPartZone);
		// Only clears the zone if this part is the one in it; a different part occupying the zone
		// stays.
		if (partInZone != null && partInZone == part)
		{
			// Remove animal part from corresponding zone.
			this.m_MatchingAnimal.SetPartInZone(animalPartZone, null);
		}

		// Remove is a no-op when the part was never used.
		this.m_PartsUsed.Remove(part);

		// Check for completion to trigger onComplete.
		this.CheckCompletion();
	}

	/// <summary>
	/// Raises the snapped to zone anchor event.
	/// </summary>
	/// <param name="part">Part.</param>
	private void OnSnappedToZoneAnchor(MatchingAnimalPart part)
	{
		// Check for completion to trigger onComplete.
		this.CheckCompletion();
	}

	#endregion

	#region Inactivity

	/// <summary>
	/// Shows the inactivity hint.
	/// </summary>
	private void ShowInactivityHint()
	{
		MatchingAnimalPart part = this.m_MatchingPathGenerator.RandomPartOnScreen;
		if (part != null)
		{
			// Locate corresponding animal part zone.
			MatchingAnimalPartZone animalPartZone = this.m_MatchingAnimal.GetZone(part.Type);
			this.m_InactivityHint.ShowHint(part.transform.position, animalPartZone.transform.position, true);
		}

		// Rearms the timer so the hint repeats every interval until the child acts.
		this.m_InactivityTimer.Start();
	}

	#endregion

	#region UpdateFunctions

	private void UpdateTargetZoneOutline(MatchingAnimalPart animalPart)
	{
		// Locate corresponding animal part zone	
		MatchingAnimalPartZone animalPartZone = this.m_MatchingAnimal.GetZone(animalPart.Type);
		
		//To see if animalPartZone has anything in it already	
		MatchingAnimalPart partInZone = this.m_MatchingAnimal.GetPartInZone(animalPartZone);	
		
		// The outline changes only for an empty zone, so dragging a part never hides a part
		// already placed.
		if (animalPartZone != null && animalPartZone.Silhouette != null && partInZone == null && !string.IsNullOrEmpty(animalPart.SilhouetteSpriteName))
		{
			animalPartZone.Silhouette.SwitchSprite(animalPart.SilhouetteSpriteName);
		}
	}

	/// <summary>
	/// Updates the timers.
	/// </summary>
	private void UpdateTimers()
	{
		if (this.m_InactivityTimer != null)
		{
			this.m_InactivityTimer.Update();
		}

		if (this.m_OnCompleteVoiceoverPreventionTimer != null)
		{
			this.m_OnCompleteVoiceoverPreventionTimer.Update();
		}

		if (this.m_VOTimer != null)
		{
			this.m_VOTimer.Update();
		}
	}

	/// <summary>
	/// Toggles whether or not the unused parts are enabled or not
	/// </summary>
	/// <param name="enableParts">True to enable the parts, false to disable the parts.</param>
	private void ToggleUnusedParts(bool enableParts)
	{
		List<MatchingAnimalPart> partsInZones = new List<MatchingAnimalPart>();
		foreach (MatchingAnimalPartZone zone in this.m_MatchingAnimal.Zones)
		{
			MatchingAnimalPart partInZone = this.m_MatchingAnimal.GetPartInZone(zone);
			partsInZones.Add(partInZone);
		}

		foreach (MatchingAnimalPart part in this.m_MatchingAnimal.Parts)
		{
			// Parts sitting in a zone stay active even when enableParts is false; all others are
			// hidden.
			bool enablePart = partsInZones.Contains(part);
			part.gameObject.SetActive(enableParts || enablePart);
		}
	}

	#endregion

	#region Support Methods

	/// <summary>
	/// Hides the next button.
	/// </summary>
	private void HideNextButton()
	{
		if (this.m_RevealNextButton == null)
		{
			Debug.LogError("m_revealNextButton is null.", this.gameObject);
		}

		// Still called after the error log, so a missing reference throws here.
		this.m_RevealNextButton.ShowNextButton(false);
	}

	/// <summary>
	/// Shows the next button.
	/// </summary>
	private void ShowNextButton()
	{
		if (this.m_RevealNextButton == null)
		{
			Debug.LogError("m_revealNextButton is null.", this.gameObject);
		}

		this.m_RevealNextButton.ShowNextButton(true);

		// The VO timer is created with a 15 s delay, so the done VO repeats at most once per 15 s
		// from this path.
		if (!this.m_VOTimer.IsStarted)
		{
			VOController.Instance.PlayVO(VOData.EVMEVANCC_MATCHINGPARTS_DONE);
			this.m_VOTimer.Start();
		}
	}

	#endregion

	#endregion

	/// <summary>
	/// The MatchingEventDelegate delegate.
	/// </summary>
	public delegate void MatchingEventDelegate();
}
