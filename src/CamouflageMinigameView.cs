/*
 * Runs a camouflage search-and-count minigame in which the player drags a magnifying glass over
 * the scene to find hidden items. The view, the items and the background easter eggs all register
 * as observers of the glass, and the view also observes the tray. On load the tray is placed and
 * given the item icon and quantity, and on focus the glass is anchored and brought in.
 * InitItemList randomly trims the items down to the configured quantity and hands each remaining
 * item the glass. Each find is sent to the tray, and overlapping tray animations are queued.
 * Completion is only declared when the tray reports a finished animation, the queue is empty and
 * the found count has reached the quantity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CamouflageMinigameView : SearchCountView
{
	#region class variables and properties

	#region protected class variables

	/// <summary>
	/// Appended to the current item name to form the icon key handed to the tray.
	/// </summary>
	private const string SUFFIX_ICON = "Icon";
	/// <summary>
	/// Given to the glass as its ScaleFactor, the scale it rests at after Init and after each drag
	/// ends.
	/// </summary>
	private const float MAGNIFYING_GLASS_SCALE_FACTOR = 0.5f;
	#endregion

	#region protected class variables (exposed to Inspector)

	[SerializeField] private MagnifyingGlass m_MagnifyingGlass;
	[SerializeField] private SearchCountTray m_Tray;
	[SerializeField] private Hint m_Hint;
	/// <summary>
	/// Seconds after the intro VOs end before a random magnifying-glass hint VO plays.
	/// </summary>
	[SerializeField] private float m_MagnifyingGlassHintDelay = 3.0f;
	/// <summary>
	/// When set, each find plays the count VO indexed by the current found count.
	/// </summary>
	[SerializeField] private bool m_PlayFoundCountVO;

	#endregion

	#region private class variables
	/// <summary>
	/// Pending tray actions, run front first each time the tray reports a finished item animation.
	/// Each action removes itself from the front of the queue.
	/// </summary>
	private List<System.Action> m_TrayAnimationQueue = new List<System.Action>();
	/// <summary>
	/// Index in m_Items of the last hinted item, or -1 before any hint. It is used to avoid hinting
	/// the same item twice in a row and to dismiss the hint when that item is found.
	/// </summary>
	private int m_LastHintItemIndex = -1;
	/// <summary>
	/// True while the tray is animating a find; finds made meanwhile are queued instead.
	/// </summary>
	private bool m_IsTrayAnimating;
	/// <summary>
	/// Null until the intro VOs end; it is ticked by hand in Update.
	/// </summary>
	private Timer m_MagnifyingGlassHintVOTimer;
	#endregion

	#region properties

	/// <summary>
	/// A convenience property.
	/// </summary>
	private CamouflageMinigameData CamouflageMinigameData
	{
		// Uses an "as" cast, so this is null if the current data is of another type; only the
		// completion check tests for that.
		get { return m_GameplayController.CurrentMinigameData as CamouflageMinigameData; }
	}

	#endregion

	#endregion

	#region class implementation

	#region unity methods
	
	protected override void Update()
	{
		base.Update();
		
		// base.Update still runs while paused, but the hint timer is not ticked, so it does not
		// advance during a pause.
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		// Update MinigameTimers
		if (m_MagnifyingGlassHintVOTimer != null)
		{
			m_MagnifyingGlassHintVOTimer.Update();
		}
	}
	#endregion


	#region IScreen implementation

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		// Initialize Tray objects
		if (m_Tray != null)
		{
			m_Tray.RegisterObserver(this);
			// Assumes SceneSetup is a CamouflageMinigameSceneSetup; any other type makes this
			// throw a null reference.
			m_Tray.transform.position = (SceneSetup as CamouflageMinigameSceneSetup).TrayAnchor.position;
			m_Tray.SetItem(m_GameplayController.CurrentMinigameData.Item + SUFFIX_ICON, CamouflageMinigameData.ItemQuantity, 1 , m_GameplayController.CurrentScene);
		}
	}	
	
	protected override void OnFocusGain()
	{
		base.OnFocusGain();

		// Initialize Magnifying Glass
		if (m_MagnifyingGlass != null)
		{
			// PreInit shows the glass and tweens it to this anchor. The glass only becomes
			// draggable when that tween completes.
			m_MagnifyingGlass.RegisterObserver(this);
			m_MagnifyingGlass.InitialAnchor = (SceneSetup as CamouflageMinigameSceneSetup).MagnifyingGlassAnchor.position;
			m_MagnifyingGlass.ScaleFactor = MAGNIFYING_GLASS_SCALE_FACTOR;
			m_MagnifyingGlass.PreInit();
		}
	}
	
	public override void OnNotify(ISubject subject , object args)
	{
		base.OnNotify(subject, args);

		if (subject is MagnifyingGlass)
		{
			// Dragging the glass counts as player activity, so the inactivity and hint timers
			// restart.
			if (args.Equals(TouchableComponent.TouchableComponentState.TouchBegan) ||
				args.Equals(TouchableComponent.TouchableComponentState.TouchMoved))
			{
				RestartInactivityTimers(false);
			}
		}
		else if (subject is SearchCountTray)
		{
			if(args.Equals("ITEM_ANIMATION_COMPLETE"))
			{
				RestartInactivityTimers(false);
				m_IsTrayAnimating = false;

				// The minigame is complete if there are no more animations on the queue 
				// and the final item has animated
				if(m_TrayAnimationQueue.Count > 0)
				{
					// Runs the oldest queued action, which marks the tray busy again and removes
					// itself from the queue.
					m_TrayAnimationQueue[0]();
				}
				else
				{
					// IsTrayAnimating may be false immediately after final item is found
					if(CamouflageMinigameData != null && m_NbItemsFound >= CamouflageMinigameData.ItemQuantity)
					{
						OnAllItemsFound();
					}
				}
			}
		}
	}
	
	public override bool PlayPromptVO(string promptVOKey = null)
	{
		// The prompt VO only replays before the first find; after that this returns false without
		// playing anything.
		if (m_NbItemsFound == 0)
		{
			return base.PlayPromptVO(promptVOKey);
		}
		else 
		{
			return false;
		}
	}
	#endregion


	#region protected methods

	protected override void OnIntroVOsEnded()
	{
		if(!m_MinigameCompleted)
		{
			m_MagnifyingGlassHintVOTimer = new Timer(m_MagnifyingGlassHintDelay);
			// PlayMagnifyingGlassHint passes InitInactivityTimers as the VO callback, so the
			// regular hint cycle begins only after this VO.
			m_MagnifyingGlassHintVOTimer.m_OnDone = PlayMagnifyingGlassHint;
			m_MagnifyingGlassHintVOTimer.Start();
		}
	}

	protected override void OnMinigameComplete()
	{
		(m_Hint as SearchCountHint).StopHintImmediately(null, true);
		// The hint has already been cut off without animation by this point, so base completion
		// runs with no hint on screen.
		base.OnMinigameComplete();
	}
	
	protected override void LoadAssets()
	{
		base.LoadAssets();
		// Gives every EasterEggAnimation under the background, including inactive ones, the glass
		// so they can react to it.
		InitEasterEggAnimations();
	}
	
	protected override MinigameAnimal LoadMinigameAnimal(MinigameData minigameData)
	{
		MinigameAnimal minigameAnimal = base.LoadMinigameAnimal(minigameData);
		// The loaded animal's object doubles as the item container and is reparented under this
		// view.
		m_ItemsContainer = minigameAnimal.gameObject;
		m_ItemsContainer.transform.parent = transform;
		return minigameAnimal;
	}
	
	protected override void InitItemList(params string[] itemID)
	{
		base.InitItemList(itemID);
		
		// Randomly hide items according to the item quantity defined
		int amountOfItemsToDelete = m_Items.Count - CamouflageMinigameData.ItemQuantity;
		// Example: with 8 items and a quantity of 5, three random items are deactivated and
		// removed. If the quantity is at least the count, nothing is removed.
		for (int i = 0; i < amountOfItemsToDelete; ++i)
		{
			int indexOfItemToDelete = Random.Range(0, m_Items.Count);
			m_Items[indexOfItemToDelete].gameObject.SetActive(false);
			// Removed from the list as well, so counts, indices and hints only ever see the live
			// items.
			m_Items.RemoveAt(indexOfItemToDelete);
		}

		// Assumes every item is a CustomSearchCountItem. The setter registers each item as an
		// observer of the glass.
		m_Items.ForEach((item) => {
			(item as CustomSearchCountItem).MagnifyingGlass = m_MagnifyingGlass;
		});
	}

	protected override void OnItemFound(SearchCountItem item)
	{		
		// The tray receives the found count as it stands before base.OnItemFound runs.
		m_Tray.OnItemFound(item, m_NbItemsFound);

		// Voice confirmation
		if(m_PlayFoundCountVO && m_NbItemsFound >= 0 && m_NbItemsFound < m_Items.Count)
		{
			// The count VO is chosen by the found count; for example, a count of 2 picks entry 2.
			VOController.sVOInfo voData = VOData.CAMOUFLAGE_ITEM_NUMBERS[m_NbItemsFound];
			VOController.Instance.PlayVO(voData, null, true);
		}

		base.OnItemFound(item);

		// Dismiss hint if it's being displayed for this item
		if(m_LastHintItemIndex == m_Items.IndexOf(item))
		{
			// If the found item is the hinted one: when the hint is SHOWN, the animal sprite is
			// hidden while the hint stops and is restored in the callback. When the hint is
			// ANIMATING, it is cut off at once without animating to hidden.
			switch((m_Hint as SearchCountHint).HintState)
			{
				case SearchCountHint.eHintState.SHOWN:
				{
					(item as CamouflageMinigameItem).SetAnimalSpriteState(false);
					m_Hint.StopHint(()=>{
						(item as CamouflageMinigameItem).SetAnimalSpriteState(true);
					});
					break;
				}
				case SearchCountHint.eHintState.ANIMATING:
				{
					// Don't animate to HIDDEN state
					(m_Hint as SearchCountHint).StopHintImmediately(null, false);
					break;
				}
				default:
				break;
			}
		}
		
		// Marks the tray busy. If an animation is already running, the action is extended to
		// remove itself and is parked in the queue until the tray's completion notice runs it.
		// Example: find A sets the flag; find B arrives, so B is queued; A completes, the flag
		// clears, and B's action sets it again and dequeues itself.
		System.Action queueCompletionTask = () =>
		{
			m_IsTrayAnimating = true;
		};
		
		// Queue to prevent overlap
		if(m_IsTrayAnimating)
		{
			queueCompletionTask += () =>
			{
				m_TrayAnimationQueue.RemoveAt(0);
			};
			
			m_TrayAnimationQueue.Add(queueCompletionTask);
		}
		else
		{
			queueCompletionTask();
		}
	}
	#endregion


	#region private methods
	protected override void OnHintTimerDone()
	{
		// Stays 0 when there is a single candidate.
		int hintIndex = 0;
		List<SearchCountItem> itemsToBeHinted = new List<SearchCountItem>();

		// Find which item to hint, avoid using the same item hint twice in a row
		foreach(SearchCountItem item in m_Items)
		{
			if(!item.IsFound)
			{
				// The hint is moved onto each unfound item so the bounds test checks that spot;
				// items already under the glass centre are not hinted.
				RepositionHint(item);

				if (!(m_Hint as SearchCountHint).BoundsContainsPoint(m_MagnifyingGlass.CenterPosition))
				{
					itemsToBeHinted.Add(item);
				}
			}
		}

		if(itemsToBeHinted != null && itemsToBeHinted.Count > 0)
		{
			// Randomize a new hint index if more than one item to display
			if(itemsToBeHinted.Count > 1)
			{
				// Redraws until the pick differs from the last hinted item. With two or more
				// distinct candidates, at least one other index always exists, so the loop ends.
				do
				{
					hintIndex = UnityEngine.Random.Range(0, itemsToBeHinted.Count);
				}
				while(m_LastHintItemIndex == m_Items.IndexOf(itemsToBeHinted[hintIndex]));
			}

			// Save item index for next hint
			m_LastHintItemIndex = m_Items.IndexOf(itemsToBeHinted[hintIndex]);
			// Moved back onto the chosen item, since the scan left the hint over the last
			// candidate it tested.
			RepositionHint(itemsToBeHinted[hintIndex]);

			m_Hint.StartHint(RestartInactivityTimers);
		}
		else
		{
			// No candidate remains (every unfound item sits under the glass, or all are found), so
			// the base behaviour applies.
			base.OnHintTimerDone();
		}
	}
	#endregion


	#region protected callbacks
	protected virtual void InitEasterEggAnimations()
	{
		EasterEggAnimation[] easterEggAnimations = SceneSetup.Background.GetComponentsInChildren<EasterEggAnimation>(true);
		if (easterEggAnimations != null)
		{
			for (int i = 0; i < easterEggAnimations.Length; ++i)
			{
				easterEggAnimations[i].MagnifyingGlass = m_MagnifyingGlass;
			}
		}
	}
	#endregion


	#region private callbacks
	private void PlayMagnifyingGlassHint()
	{
		// Picks one entry from the hint VOs uniformly at random.
		int index = Random.Range(0, VOData.MAGNIFYING_GLASS_HINTS.Count);
		VOController.sVOInfo voData = VOData.MAGNIFYING_GLASS_HINTS[index];
		VOController.Instance.PlayVO(voData, InitInactivityTimers, true);
	}

	/// <summary>
	/// Hints for items whose collider centre lies within 100 units of the camera's bottom edge are
	/// raised to that height, keeping x and z. Example: with orthographicSize 384 the floor is
	/// -284, so an item at y -350 is hinted at y -284.
	/// </summary>
	private void RepositionHint(SearchCountItem item)
	{
		// Handle any item that is displayed on the ground
		if (item.GetComponent<BoxCollider>().bounds.center.y < -(CameraManager.Instance.MainCamera.orthographicSize) + 100.0f)
		{
			(m_Hint as SearchCountHint).Reposition(new Vector3(item.GetComponent<BoxCollider>().bounds.center.x, -(CameraManager.Instance.MainCamera.orthographicSize) + 100.0f, item.GetComponent<BoxCollider>().bounds.center.z));
		}
		else
		{
			(m_Hint as SearchCountHint).Reposition(item.GetComponent<BoxCollider>().bounds.center);
		}
	}

	#endregion
	#endregion
}
