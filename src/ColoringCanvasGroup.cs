using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A class piling up multiple coloring canvases together to create a single one.
/// One of the use case is when the same canvas may have a shadow and a color.
/// </summary>
public class ColoringCanvasGroup
	: SubjectObserver
	, ITouchable
{
	#region Member Variables
	private TouchEvent m_TouchEvent;
	private bool m_IsGroupCanvasTouched;
	private List<ColoringAnimalCanvas> m_Canvases = new List<ColoringAnimalCanvas>();
	private Color m_MostUsedColor = Color.clear;
	private bool m_IsEnabled = true;
	#endregion

	#region Properties
	public TouchEvent TouchEvent
	{
		get{ return m_TouchEvent; }
	}

	public bool IsGroupCanvasTouched
	{
		get{ return m_IsGroupCanvasTouched; }
		set{ m_IsGroupCanvasTouched = value; }
	}

	public List<ColoringAnimalCanvas> Canvases
	{
		get { return m_Canvases; }
	}

	public bool IsEnabled
	{
		get { return m_IsEnabled; }
	}
	#endregion

	#region Methods
	/// <summary>
	/// Adds a canvas to the canvas group
	/// </summary>
	/// <param name="canvas">Canvas to add</param>
	public void AddCanvas(ColoringAnimalCanvas canvas)
	{
		if(canvas != null)
		{
			canvas.Group = this;
			m_Canvases.Add(canvas);
			RegisterObserver(canvas);
		}
	}

	/// <summary>
	/// Determine the next evaluation step.
	/// </summary>
	public void UpdateEvaluations()
	{
		float percent = GetAverageCompletionPercentage();
		foreach(ColoringAnimalCanvas canvas in m_Canvases)
		{
			// Every canvas of the group is given the group average, so they are all completed
			// together at one ratio.
			canvas.Evaluation.CustomPercentage = percent;
			canvas.Evaluation.UpdateCompletionState();
			if(canvas.Evaluation.IsCompleted)
			{
				// A completed canvas is cleared to its brush colour and is cleared again on every
				// later call.
				canvas.Clear(canvas.BrushColor);
			}
		}
	}

	public float GetFillRatio()
	{
		int total = 0;
		float hit = 0.0f;
		foreach(ColoringAnimalCanvas canvas in m_Canvases)
		{
			total += canvas.Evaluation.CheckPointCount;
			hit += canvas.Evaluation.HitCount;
		}

		// An empty group, or one without checkpoints, divides by zero: NaN when hit is 0.
		return hit / total;
	}

	/// <summary>
	/// Raises the touch began event. That event notifies the canvases to also start for sound matter
	/// </summary>
	/// <returns><c>true</c>, if began was touched, <c>false</c> otherwise.</returns>
	/// <param name="evt">The touch event.</param>
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		if(!m_IsEnabled)
		{
			return false;
		}

		m_TouchEvent = evt;
		// The group has no touch handling of its own; its canvases do the painting through
		// OnNotify.
		NotifyObservers(TouchableComponent.TouchableComponentState.TouchBegan);

		return true;
	}

	/// <summary>
	/// Raises the touch moved event.
	/// </summary>
	/// <param name="evt">The touch event.</param>
	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if(!m_IsEnabled)
		{
			return;
		}
		
		m_TouchEvent = evt;
		NotifyObservers(TouchableComponent.TouchableComponentState.TouchMoved);
	}

	/// <summary>
	/// Raises the touch ended event.
	/// </summary>
	/// <param name="evt">The touch event.</param>
	public virtual void OnTouchEnded(TouchEvent evt)
	{
		if(!m_IsEnabled)
		{
			return;
		}
		
		m_TouchEvent = evt;
		NotifyObservers(TouchableComponent.TouchableComponentState.TouchEnded);
	}

	/// <summary>
	/// Enables or disables all canvases; disabled stops the ability to paint
	/// </summary>
	public void SetCanvasesEnabled(bool isEnabled = false)
	{
		m_IsEnabled = isEnabled;
	}

	/// <summary>
	/// Stores the most used color among the canvases of the group.
	/// </summary>
	public void SetMostUsedColorPerGroup()
	{
		// Red is only a start value for Parse; the chosen colour stays clear when no canvas
		// reports a used value.
		Color highestColor = Color.red;
		Dictionary<Color, float> colorsUsed = new Dictionary<Color, float>();

		foreach(ColoringAnimalCanvas canvas in m_Canvases)
		{
			object pointValue = canvas.Evaluation.GetHighestPointValue();

			if(pointValue != null)
			{
				// Weight the most used value by the number of checkpoints of the canvas.
				float highestPercent = canvas.Evaluation.GetHighestPointValuePercent() * canvas.Evaluation.CheckPointCount;
				highestColor = highestColor.Parse(Convert.ToString(pointValue));

				// Add colors for calculations
				if(!colorsUsed.ContainsKey(highestColor))
				{
					colorsUsed.Add(highestColor, highestPercent);
				}
				else
				{
					// Add up totals if the canvas has multiple colors that match
					colorsUsed[highestColor] += highestPercent;
				}
			}
		}

		// Evaluate amount of each color in the group
		float highest = 0.0f;
		foreach(KeyValuePair<Color, float> colorUse in colorsUsed)
		{
			// On equal totals the colour met first in the dictionary is kept.
			if(colorUse.Value > highest)
			{
				m_MostUsedColor = colorUse.Key;
				highest = colorUse.Value;
			}
		}
	}

	/// <summary>
	/// Auto fills the canvas of minigame Animal
	/// </summary>
	public void AutoFillGroupCanavs()
	{
		foreach(ColoringAnimalCanvas canvas in m_Canvases)
		{
			// A new 1 by 1 texture is made for each canvas on every call; the old textures are not
			// destroyed here.
			Texture2D colorTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
			colorTexture.SetPixels(0, 0, 1, 1, new Color[]{ m_MostUsedColor });
			colorTexture.Apply(false, false);

			canvas.AutofillRenderer.material.mainTexture = colorTexture;
		}
	}

	/// <summary>
	/// Gets the average completion percentage.
	/// </summary>
	/// <returns>The average completion percentage.</returns>
	private float GetAverageCompletionPercentage()
	{
		if(m_Canvases == null || m_Canvases.Count == 0)
		{
			return 0.0f;
		}

		float totalPercentage = 0.0f;
		foreach(ColoringAnimalCanvas canvas in m_Canvases)
		{
			totalPercentage += canvas.Evaluation.CustomPercentage;
		}

		// The plain average over the canvases, whatever their sizes, unlike the checkpoint
		// weighting of GetFillRatio.
		return totalPercentage /= m_Canvases.Count;
	}
	#endregion
}

/// <summary>
/// A definition class that flags which canvases are grouped in a ColoringCanvasGroup.
/// This exists because some coloring animals are made up of multiple canvases that behave as one.
/// </summary>
[System.Serializable]
public class ColoringCanvasGroupDefinition
{
	#region Member Variables
	/// <summary>
	/// The serializable list of the canvases in this group by id
	/// </summary>
	[SerializeField]
	private List<string> m_CanvasIds = new List<string>();
	#endregion

	#region Constructor & Destructor
	public ColoringCanvasGroupDefinition(List<string> canvasIds)
	{
		m_CanvasIds = canvasIds;
	}
	#endregion

	#region Properties
	public List<string> CanvasIds
	{
		get{ return m_CanvasIds; }
	}
	#endregion
}
