using UnityEngine;
using TelraTia.Extensions;
using System.Collections;
using System.Collections.Generic;

public class SearchAndCountTrayConfiguration : MonoBehaviour
{

	#region class variables and properties

	#region delegates and events

	/// <summary>
	/// A delegate that defines events fired from this scene.
	/// </summary>
	public delegate void OnAnimationComplete();

	#endregion

	#region structs

	[System.Serializable]
	public struct sItems
	{
		public BudgeSprite m_Item;
		public BudgeSprite m_CheckMark;
	}
	
	#endregion
	
	#region protected class variables (exposed to Inspector)

	[SerializeField] protected GameObject Background;
	[SerializeField] protected List<sItems> m_Items;
	[SerializeField] protected float m_ItemScaleMidPoint;
	[SerializeField] protected float m_ItemTransitionTime;
	[SerializeField] protected float m_ItemTransitionMidpointRatio;

	#endregion
	
	#region protected class variables
	
	protected float m_ItemScaleEnd;
	/// <summary>
	/// Callbacks are queued in call order and dequeued in the order the animations finish. This
	/// assumes every item animation takes the same length of time.
	/// </summary>
	protected Queue<OnAnimationComplete> m_CompletedAnimationsDelegates = new Queue<OnAnimationComplete>();
	
	#endregion

	#region properties
	
	/// <summary>
	/// Item list containing sprites and the checkmark to validate the animation
	/// </summary>
	public List<sItems> Items
	{
		get { return m_Items; }
	}

	#endregion

	#endregion
	
	#region class implementation
		
	#region monobehaviour

	/// <summary>
	/// Start the entrance transition
	/// </summary>
	public virtual void OnEnable()
	{
		AnimatePanel();
	}
	
	#endregion
	
	#region public methods
	/// <summary>
	/// Play animation on an item according to its list index
	/// </summary>
	/// <param name="index">Item index.</param>
	public void PlayAnimation(int index, OnAnimationComplete onAnimationComplete=null)
	{
		// Save item scale for scale animation back
		m_ItemScaleEnd = m_Items[index].m_Item.gameObject.transform.localScale.x;		
		if(m_CompletedAnimationsDelegates != null)
		{
			m_CompletedAnimationsDelegates.Enqueue(onAnimationComplete);
		}

		// This assumes the item has at least one ParticleSystem child. It is destroyed when the
		// animation completes, so a second call on the same item would fail.
		m_Items[index].m_Item.GetComponentsInChildren<ParticleSystem>(true)[0].gameObject.SetActive(true);
		
		// Start scaling animation
		Hashtable animationScaleDown = new Hashtable();
		animationScaleDown["scale"] = new Vector3(m_ItemScaleMidPoint, m_ItemScaleMidPoint, 1f);
		// The animation is split in two at the midpoint ratio. For example, with a time of 1 and a
		// ratio of 0.3, it shrinks for 0.3 s and grows back for 0.7 s.
		animationScaleDown["time"] = m_ItemTransitionTime * m_ItemTransitionMidpointRatio;
		animationScaleDown["easetype"] = iTween.EaseType.easeInQuad;
		animationScaleDown["oncompletetarget"] = gameObject;
		animationScaleDown["oncomplete"] = "AnimationScaleDown";
		animationScaleDown["oncompleteparams"] = index;
		iTween.ScaleTo(m_Items[index].m_Item.gameObject, animationScaleDown);
	}
	
	/// <summary>
	/// Start scaling animation for the item panel
	/// </summary>
	public virtual void AnimatePanel()
	{
		if (Background != null)
		{
			Vector3 position = Background.transform.position;
			// The panel starts 300 units above its resting place and slides down into it.
			Background.transform.position = new Vector3(Background.transform.position.x, Background.transform.position.y + 300, Background.transform.position.z);
			Hashtable animationMove = new Hashtable();
			animationMove["position"] = position;
			animationMove["space"] = "world";
			animationMove["time"] = m_ItemTransitionTime;
			animationMove["easetype"] = iTween.EaseType.easeInQuad;
			iTween.MoveTo(Background, animationMove);
		}
	}
	
	#endregion

	#region protected methods

	/// <summary>
	/// Hide each checkmark in the list of items
	/// </summary>
	public virtual void HideCheckMarks()
	{
		foreach(sItems item in m_Items)
		{
			item.m_CheckMark.gameObject.SetActive(false);
		}
	}

	#endregion

	#region private methods

	private void AnimationScaleDown(int index)
	{
		// Ensure the color value will not be reverted to its previous state
		Items[index].m_Item.color = new Color(1, 1, 1, 1);
		
		// Continue scaling item
		Hashtable animationScale = new Hashtable();
		animationScale["scale"] = new Vector3(m_ItemScaleEnd, m_ItemScaleEnd, 1f);
		animationScale["space"] = "world";
		animationScale["time"] = m_ItemTransitionTime * (1 - m_ItemTransitionMidpointRatio);
		animationScale["easetype"] = iTween.EaseType.easeOutQuad;
		animationScale["oncompletetarget"] = gameObject;
		animationScale["oncomplete"] = "OnAnimationCompleted";
		animationScale["oncompleteparams"] = index;
		iTween.ScaleTo(m_Items[index].m_Item.gameObject, animationScale);
		
		m_Items[index].m_CheckMark.gameObject.SetActive(true);
	}

	#region private callback methods

	private void OnAnimationCompleted(int index)
	{
		GameObject particle = m_Items[index].m_Item.GetComponentsInChildren<ParticleSystem>(true)[0].gameObject;
		// DestroyImmediate is used so that the next lookup does not find this particle again.
		DestroyImmediate(particle.gameObject);

		OnAnimationComplete onAnimationComplete = m_CompletedAnimationsDelegates.Dequeue();
		if (onAnimationComplete != null)
		{
			onAnimationComplete();
		}
	}

	#endregion
	#endregion
	
	#endregion

}
