/*
 * Base for all scene setups: holds an animal anchor and a background object, showing the
 * background when the component is enabled and hiding it when disabled, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SceneSetup : MonoBehaviour
{
	#region Getters/Setters
	public GameObject Background
	{
		get { return m_Background; }
		set { m_Background = value; }
	}

	public Transform AnimalAnchor
	{
		get { return m_AnimalAnchor; }
		set { m_AnimalAnchor = value; }
	}

	#endregion

	#region Members -- do not reference directly
	[SerializeField] protected Transform m_AnimalAnchor;
	/// <summary>
	/// Not serialized, so it can only be set through the Background property.
	/// </summary>
	protected GameObject m_Background;

	#endregion

	#region Methods
	protected virtual void OnDisable()
	{
		EnableBackground(false);
	}

	protected virtual void OnEnable()
	{
		EnableBackground(true);
	}

	protected virtual void EnableBackground(bool enabled)
	{
		if (m_Background != null)
		{
			m_Background.SetActive(enabled);
		}
	}

	#endregion
}
