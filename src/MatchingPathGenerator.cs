/*
 * Moves animal parts along bezier paths in an endless loop and keeps each part in one of an
 * on-path list or an off-path pool. SetInitialPartPositions fills the path slots,
 * MovePartsOnScreen tweens those parts in from far away, and the last tween starts the path timer.
 * Each timer tick shifts the on-path parts forward by one slot; when the timer ends, the last part
 * leaves and a new one is put at the front. The controller calls the drag methods so these lists
 * and its shared PartsUsed list stay consistent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to handle spawning parts on a path
/// </summary>
public class MatchingPathGenerator : MonoBehaviour
{
	#region Fields

	private const float PATH_MOVE_TIME = 2f;

	private const float MOVE_ON_SCREEN_TIME = 1f;

	[SerializeField]
	private MatchingController m_MatchingController;

	private float[] m_PartPathInitialPositionRatios;
	private Transform m_OffscreenAnchor;

	private List<BezierPath> m_Paths = new List<BezierPath>();

	/// <summary>
	/// The duration is set when StartPathTimer runs, so the zero here is not used for path moves.
	/// </summary>
	private Timer m_PathTimer = new Timer(0f);

	private List<MatchingAnimalPart> m_PartsOnPath = new List<MatchingAnimalPart>();
	private List<MatchingAnimalPart> m_PartsOffPath = new List<MatchingAnimalPart>();
	private List<MatchingAnimalPart> m_PartsDragged = new List<MatchingAnimalPart>();

	#endregion

	#region Properties

	public MatchingAnimalPart RandomPartOnScreen
	{
		get
		{
			List<MatchingAnimalPart> partsOnScreen = this.m_PartsOnPath.FindAll(delegate(MatchingAnimalPart part)
			{
				// This object's box collider bounds serve as the on-screen area for picking a hint
				// part.
				return this.GetComponent<BoxCollider>().bounds.Contains(part.transform.position);
			});

			return partsOnScreen != null && partsOnScreen.Count > 0 ? partsOnScreen[Random.Range(0, partsOnScreen.Count)] : null;
		}
	}

	protected List<MatchingAnimalPart> PartsUsed
	{
		get
		{
			return this.m_MatchingController.PartsUsed;
		}
	}

	#endregion

	#region Methods

	private void Update()
	{
		if (this.m_PathTimer != null)
		{
			this.m_PathTimer.Update();
		}
	}

	private void OnDestroy()
	{
		foreach (MatchingAnimalPart part in this.m_PartsOnPath)
		{
			iTween.Stop(part.gameObject);
		}
	}

	public void SetInitialPartPositions(MatchingMinigameSceneSetup sceneSetup, List<MatchingAnimalPart> animalParts)
	{
		this.m_Paths.AddRange(sceneSetup.Paths);
		this.m_PartPathInitialPositionRatios = sceneSetup.PathPositionRatios;
		this.m_OffscreenAnchor = sceneSetup.OffscreenAnchor;

		for (int i = 0; i < animalParts.Count; i++)
		{
			animalParts[i].transform.position = this.m_OffscreenAnchor.position;
			animalParts[i].transform.localScale = Vector3.one * sceneSetup.UnusedPartScale;
			animalParts[i].Initialize();
			animalParts[i].SetAlpha(0f);
			// Only as many parts as there are position ratios go on the paths; the others wait in
			// the off-path pool.
			if (i < this.m_PartPathInitialPositionRatios.Length)
			{
				this.AddPartToPath(animalParts[i]);
				// Ratios are used in reverse, so with three ratios part 0 gets ratio 2 and part 2
				// gets ratio 0.
				animalParts[i].transform.position = animalParts[i].Path.GetPointOnPath(this.m_PartPathInitialPositionRatios[this.m_PartPathInitialPositionRatios.Length - 1 - i], Space.World);
			}
			else
			{
				this.m_PartsOffPath.Add(animalParts[i]);
			}
		}

		this.m_PathTimer.IsHandlingPauseManager = true;
		this.m_PathTimer.m_OnUpdate = this.MovePartsOnPath;
		this.m_PathTimer.m_OnDone = this.OnPathTimerDone;
	}

	public void MovePartsOnScreen()
	{
		for (int i = 0; i < this.m_PartsOnPath.Count; i++)
		{
			this.m_PartsOnPath[i].SetAlpha(1f);
			Hashtable args = new Hashtable();
			Vector3 startPosition = this.m_PartsOnPath[i].transform.position;
			float zPosition = startPosition.z;
			startPosition.z = 0f;
			// Pushes the start point out to a distance of 1000 in the same XY direction while
			// keeping z, so each part slides in from far off screen.
			startPosition *= 1000f / startPosition.magnitude;
			startPosition.z = zPosition;

			args.Add("position", startPosition);
			args.Add("easetype", iTween.EaseType.easeInOutQuad);
			args.Add("islocal", false);
			args.Add("time", MOVE_ON_SCREEN_TIME);
			if (i == this.m_PartsOnPath.Count - 1) // Last part
			{
				args.Add("oncompletetarget", this.gameObject);
				// iTween calls StartPathTimer by name on this object, so that method must stay
				// public and keep its name.
				args.Add("oncomplete", "StartPathTimer");
			}
			iTween.MoveFrom(m_PartsOnPath[i].gameObject, args);
		}
	}

	public void StartPathTimer()
	{
		this.m_PathTimer.Start(PATH_MOVE_TIME);
	}

	public void OnPartDragStarted(MatchingAnimalPart part)
	{
		this.m_PartsDragged.Add(part);
	}

	public void OnPartDraggedInsideZone(MatchingAnimalPart part, MatchingAnimalPart previousPart)
	{
		this.m_PartsDragged.Remove(part);

		if (previousPart != null && previousPart != part)
		{
			previousPart.SetToOriginalScale(null);
			if (this.PartsUsed.Contains(previousPart))
			{
				this.PartsUsed.Remove(previousPart);
			}

			// The placed part gives up its path slot, and the part it replaced takes that index,
			// path and resting position.
			if (this.m_PartsOnPath.Contains(part))
			{
				int index = this.m_PartsOnPath.IndexOf(part);
				previousPart.InitialPosition = this.m_PartsOnPath[index].InitialPosition;
				this.m_PartsOnPath.RemoveAt(index);
				this.AddPartToPath(previousPart, part.Path, index);
			}
			else if (!this.m_PartsOffPath.Contains(previousPart))
			{
				this.m_PartsOffPath.Add(previousPart);
			}
		}
	}

	public void OnPartDraggedOutsideZone(MatchingAnimalPart part)
	{
		this.m_PartsDragged.Remove(part);

		// A part released off the path fades out and returns to the offscreen anchor.
		if (!this.m_PartsOnPath.Contains(part))
		{
			part.InitialPosition = this.m_OffscreenAnchor.position;
			part.FadeOut(delegate()
			{
				part.MoveBackToStartPosition();
			});

			if (!this.m_PartsOffPath.Contains(part))
			{
				this.m_PartsOffPath.Add(part);
			}
		}
	}

	protected void MovePartsOnPath()
	{
		for (int i = 0; i < this.m_PartsOnPath.Count; i++)
		{
			this.m_PartsOnPath[i].SetAlpha(1f);
			// Each part moves from slot i to slot i + 1 over one timer run; with three ratios,
			// part 1 at ratio 0.5 sits at 1.5 / 2 = 0.75 of its path. InitialPosition always
			// updates, but a used or dragged part is not moved.
			this.m_PartsOnPath[i].InitialPosition = this.m_PartsOnPath[i].Path.GetPointOnPath((i + this.m_PathTimer.Ratio) / (m_PartPathInitialPositionRatios.Length - 1), Space.World);
			if (!this.PartsUsed.Contains(this.m_PartsOnPath[i]) && !this.m_PartsDragged.Contains(this.m_PartsOnPath[i]))
			{
				this.m_PartsOnPath[i].transform.position = this.m_PartsOnPath[i].InitialPosition;
			}
		}
	}

	protected void OnPathTimerDone()
	{
		MatchingAnimalPart lastPart = this.m_PartsOnPath[this.m_PartsOnPath.Count - 1];

		// When the pool is empty, the last part itself goes back to the front.
		MatchingAnimalPart part = this.m_PartsOffPath.Count > 0 ? this.m_MatchingController.GetRandomAvailablePart(this.m_PartsOffPath, this.m_PartsOnPath[0].Type) : lastPart;

		this.m_PartsOnPath.Remove(lastPart);
		this.AddPartToPath(part);

		this.m_PartsOffPath.Remove(part);

		// The leaving part goes to the pool only if it is unused and was not just reinserted, and
		// it fades out unless it is being dragged.
		if (!this.PartsUsed.Contains(lastPart) && !this.m_PartsOnPath.Contains(lastPart))
		{
			this.m_PartsOffPath.Add(lastPart);
			if (!this.m_PartsDragged.Contains(lastPart))
			{
				lastPart.FadeOut(null);
			}
		}

		part.SetAlpha(1f);
		this.m_PathTimer.Start();
	}

	protected void AddPartToPath(MatchingAnimalPart part, BezierPath path = null, int index = 0)
	{
		if (path == null)
		{
			path = this.GetAvailablePath(index);
		}

		this.m_PartsOnPath.Insert(index, part);
		part.Path = path;
	}

	protected BezierPath GetAvailablePath(int index = 0)
	{
		List<BezierPath> availablePaths = new List<BezierPath>();
		availablePaths.AddRange(this.m_Paths);
		if (index < this.m_PartsOnPath.Count)
		{
			// Avoids giving the new part the same path as the part it pushes along.
			availablePaths.Remove(this.m_PartsOnPath[index].Path);
		}

		return availablePaths[Random.Range(0, availablePaths.Count)];
	}

	#endregion
}
