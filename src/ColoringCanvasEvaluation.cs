using UnityEngine;

/// <summary>
/// A class capable of testing readiness on any Canvas (in the general sense, e.g. a texture
/// waiting for binary data, also used for netting up)
/// </summary>
public class ColoringCanvasEvaluation :
		CanvasEvaluation
{
	#region Properties
	/// <summary>
	/// The canvas being evaluated.
	/// </summary>
	/// <value>The canvas to evaluate.</value>
	public Canvas Canvas
	{
		get { return m_Canvas; }
		set { m_Canvas = value; }
	}

	/// <summary>
	/// The renderer on to which the paintings will be made during update.
	/// </summary>
	/// <value>The canvas mesh to paint on.</value>
	public Renderer Renderer
	{
		get { return m_TextureRenderer; }
		set { m_TextureRenderer = value; }
	}

	/// <summary>
	/// The texture name used by the shader for shared UV painting resource.
	/// </summary>
	/// <value>The name the texture is referred to in the shader</value>
	public string TextureName
	{
		get { return m_TextureName; }
		set { m_TextureName = value; }
	}

	/// <summary>
	/// Gets or sets the custom complete ratio, where custom means whenever the client wants.
	/// </summary>
	/// <value>The completion ratio as a percentage of the whole texture.</value>
	public float CustomCompleteRatio
	{
		get { return m_CompleteRatio; }
		set{ m_CompleteRatio = value; }
	}

	/// <summary>
	/// Gets or sets the percentage of completion.
	/// </summary>
	/// <value>The completion percentage as a rounded number with 2 decimals of precsion.</value>
	public float CustomPercentage
	{
		get { return m_Percentage; }
		set{ m_Percentage = value; }
	}
	#endregion

	#region Methods
	public void UpdateCompletionState()
	{
		// Completion takes only the percentage and the ratio; it is recomputed each time and can
		// go back to false.
		m_IsCompleted = m_Percentage >= m_CompleteRatio;
	}
	#endregion
}
