/*
 * Holds tray layouts, indexed by item count minus one, and fades in the items of the loaded
 * layout. LoadConfiguration activates a layout, sets every item's sprite, makes the items
 * transparent and starts the animation. Update then waits FirstTransitionTime before showing item
 * 0, and fades each later item in over TRANSITION_TIME, one index at a time. ActivateItem and
 * GetFirstAnchor act on the layout last loaded, and Hide deactivates every layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class SearchAndCountTrayConfigurationsContainer : MonoBehaviour
{
	/// <summary>
	/// This is the target alpha; the fade ratio in Update is multiplied by it.
	/// </summary>
	private const float DEACTIVATED_TRANSPARENCY = 1f;
	private const float TRANSITION_TIME = 0.5f;

	[SerializeField]
	protected List<SearchAndCountTrayConfiguration> m_Configurations;
	
	private int m_CurrentConfigurationIndex;
	/// <summary>
	/// The item currently fading in. Index 0 appears all at once instead of fading.
	/// </summary>
	private int m_CurrentAnimationIndex;
	private float m_CurrentTransparency;
	private float m_Timer;
	private bool m_Animating;

	public List<SearchAndCountTrayConfiguration> Configurations { get { return m_Configurations; } }
	public float FirstTransitionTime { get; set; }

	public virtual void Start()
	{
		DeactivateAllConfigurations();
	}

	public virtual void Update()
	{
		if(m_Animating && m_Timer > 0)
		{
			m_Timer -= Time.deltaTime;

			// The ratio grows as the timer runs down: with 0.25 s left of 0.5 s, the alpha is 0.5.
			// The ratio passes 1 once the timer drops to zero or below.
			SetTransparency((TRANSITION_TIME - m_Timer) / TRANSITION_TIME * DEACTIVATED_TRANSPARENCY);
		}
		else
		{
			// When an item's timer ends, the next item gets a fresh 0.5 s fade. After the last
			// item, the index returns to 0 and animating stops.
			if(m_CurrentAnimationIndex < m_Configurations[m_CurrentConfigurationIndex].Items.Count - 1)
			{
				m_CurrentAnimationIndex++;
				m_Timer = TRANSITION_TIME;
			}
			else
			{
				m_CurrentAnimationIndex = 0;
				m_Animating = false;
			}
		}
	}

	public SearchAndCountTrayConfiguration GetConfiguration(int index)
	{
		return m_Configurations[index];
	}

	public void LoadConfiguration(int index, string spriteID, string currentScene)
	{
		// The index is zero-based, so the layout for n items sits at n - 1. An index past the end
		// only logs a warning.
		if(m_Configurations.Count > index)
		{
			m_CurrentConfigurationIndex = index;

			m_Configurations[index].gameObject.SetActive(true);

			// Each item takes the requested sprite and starts fully transparent (alpha 0).
			for(var i = 0; i < m_Configurations[index].Items.Count; i++)
			{
				//sets the sprite on the items
				m_Configurations[index].Items[i].m_Item.SwitchSprite(spriteID);

				//sets the color/transparency of items
				m_Configurations[index].Items[i].m_Item.color = new Color(1,1,1,0);
			}

			m_CurrentAnimationIndex = 0;
			// Item 0 is untouched until the ratio reaches 1, so it pops in when this first timer
			// runs out. For example, with 2 s it appears after 2 s.
			m_Timer = FirstTransitionTime;
			m_Animating = true;
		}
		else
		{
			Debug.LogWarning("Trying to display an amount of items that has no configurations");
		}
	}

	public void Hide()
	{
		foreach (var config in m_Configurations)
		{
			config.HideCheckMarks();
			config.gameObject.SetActive(false);
		}
	}

	public void ActivateItem(int itemIndex, SearchAndCountTrayConfiguration.OnAnimationComplete onAnimationComplete = null)
	{
		// Works on the layout last set by LoadConfiguration.
		if(m_Configurations[m_CurrentConfigurationIndex].Items.Count > itemIndex)
		{
			m_Configurations[m_CurrentConfigurationIndex].PlayAnimation(itemIndex, onAnimationComplete);
		}
		else
		{
			Debug.LogWarning("trying to toggle an item index that doesn't exist");
		}
	}

	public GameObject GetFirstAnchor()
	{
		// Needs at least one item in the current layout.
		return m_Configurations[m_CurrentConfigurationIndex].Items[0].m_Item.gameObject;
	}

	private void DeactivateAllConfigurations()
	{
		for(var i = 0; i < m_Configurations.Count; i++)
		{
			m_Configurations[i].gameObject.SetActive(false);
		}
	}

	private void SetTransparency(float ratio)
	{
		//if we're currently animating the item alpha
		if(m_CurrentAnimationIndex != 0)
		{
			m_Configurations[m_CurrentConfigurationIndex].Items[m_CurrentAnimationIndex].m_Item.color = new Color(1,1,1,ratio);
		}
		else
		{
			//check to see if initial transparency animation is done
			if(ratio >= 1)
			{
				m_Configurations[m_CurrentConfigurationIndex].Items[m_CurrentAnimationIndex].m_Item.color = new Color(1,1,1,ratio);
			}
		}
	}
}
