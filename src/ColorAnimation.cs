/*
 * Each LateUpdate forces m_Color onto the material of the single renderer and of every listed
 * renderer; either may be null.
 */
using UnityEngine;

public class ColorAnimation : MonoBehaviour {

	public Renderer m_Renderer;
	public Renderer[] m_Renderers;
	public Color m_Color;

	
	// Update is called once per frame
	void LateUpdate () {
		if(m_Renderer != null) {
			m_Renderer.material.color = m_Color;
		}

		if (m_Renderers != null) {
			foreach(Renderer renderer in m_Renderers) {
				renderer.material.color = m_Color;
			}
		}
	}

}
