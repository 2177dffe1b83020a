using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class capable of finding all coloring canvas and instancing an optimized structure for the minigame.
/// </summary>
public class ColoringCanvasConstructor 
	: MonoBehaviour
{
	#region Member Variables
	/// <summary>
	/// The depth away from the mesh where we're rendering the canvases
	/// </summary>
	private float CANVAS_OFFSET_Z = -0.1f;

	/// <summary>
	/// The scale applied to the brush when initializing new canvases.
	/// </summary>
	[SerializeField]
	private float m_BrushScale = 1.0f;


	/// <summary>
	/// The fragment shader containing mask information and discard fragments accordingly at paint time.
	/// Because our coloring logic is based on a RGBA Alpha mask to determine where to draw and
	/// increase the evaluation component completion, combined with a repeated painting texture,
	/// we need to update the sheer transparency of the texture in addition to the color.
	/// </summary>
	[SerializeField]
	private TextAsset m_FragmentShaderSource;

	/// <summary>
	/// The vertex shader responsible for scaling the geometry and aligning exactly on top of
	/// the original animal. Additionally, it will update the texture to make sure the renderer
	/// does use the proper texture to draw individual geometry.
	/// </summary>
	[SerializeField]
	private TextAsset m_VertexShaderSource;

	/// <summary>
	/// The texture used to draw on the various canvases.
	/// </summary>
	[SerializeField]
	private Texture2D m_BrushTexture;

	/// <summary>
	/// The name of the property linked to the mask texture of the composite material.
	/// </summary>
	[SerializeField]
	private string m_MaskTexturePropertyName = "_SrcTex";

	/// <summary>
	/// A value indicating whether the coloring canvas should swallow touch events.
	/// </summary>
	[SerializeField]
	private bool m_SwallowsTouches;

	/// <summary>
	/// The list of canvases found on the animal this component is attached to at constructor Initialize time.
	/// </summary>
	private List<ColoringAnimalCanvas> m_Canvases = new List<ColoringAnimalCanvas>();

	// the lists of canvases and their group
	private List<ColoringCanvasGroup> m_GroupedCanvas = new List<ColoringCanvasGroup>();

	[SerializeField]
	private AudioClip m_StartCrayonSFX;

	[SerializeField]
	private AudioClip m_LoopCrayonSFX;

	[SerializeField]
	private AudioClip m_EndCrayonSFX;
	#endregion

	#region Constants
	/// <summary>
	/// The configuration key used to retrieve completion ratio of every canvas.
	/// </summary>
	private const string CANVAS_COMPLETION_RATIO_CONFIGURATION_KEY = "ColoringCanvasCompletionRatio";

	/// <summary>
	/// The configuration key format used to retrieve the list of colorin canvas groups per animal.
	/// </summary>
	private const string CANVAS_GROUPS_CONFIGURATION_KEY_FORMAT = "ColoringCanvasGroups{0}";

	/// <summary>
	/// The prefix applied to the canvas group created
	/// </summary>
	private const string CANVAS_GROUP_NAME = "CanvasGroup";

	/// <summary>
	/// The suffix applied to the canvas created from an original coloring animal sprite.
	/// </summary>
	private const string CANVAS_NAME_FORMAT = "{0}Canvas";
	
	/// <summary>
	/// The suffix applied to the evaluation node instantiated by the constructor.
	/// </summary>
	private const string EVALUATION_NAME_FORMAT = "{0}Evaluation";

	/// <summary>
	/// The suffix applied to the renderer node instantiated by the constructor.
	/// </summary>
	private const string RENDERER_NAME_FORMAT = "{0}Renderer";

	/// <summary>
	/// A constant oulining the suffix used by coloring canvases by the outline they represent.
	/// </summary>
	private const string OUTLINE_NAME_SUFFIX = "Line";

	/// <summary>
	/// The prefab path from which the prefab coloring canvas quad gameobject can be read.
	/// </summary>
	private const string PREFAB_PATH = "Minigames/Coloring/";

	/// <summary>
	/// The coloring canvas quad renderer path, which contains a reference at least to the shader
	/// used to color the area.
	/// </summary>
	private const string RENDERER_PREFAB_NAME = "ColoringCanvasQuad";

	/// <summary>
	/// The path from which we read individual mask textures to properly scale canvases on the geometry.
	/// </summary>
	private const string MASK_TEXTURE_PATH = "Textures/Minigames/Coloring/Animals/{0}/Masks/{1}";
	#endregion

	#region Properties
	public List<ColoringAnimalCanvas> Canvases
	{
		get { return m_Canvases; }
	}

	public List<ColoringCanvasGroup> GroupedCanvas
	{
		get{return m_GroupedCanvas;}
	}
	#endregion

	#region Methods
	/// <summary>
	/// Initializes the cosntructor with contextual information about the animal one wants to make colorable.
	/// </summary>
	/// <param name="animal">The animal to load and create canvases for.</param>
	public void Initialize(ColoringAnimal animal)
	{
		// Locate the sprites of the animal matching its canvas targets and build a canvas for each.
		BudgeSprite[] sprites = animal.GetComponentsInChildren<BudgeSprite>();
		foreach(BudgeSprite sprite in sprites)
		{
			// A sprite listed under several target ids gets one canvas for each match.
			foreach(string id in animal.CanvasTargets)
			{
				if (sprite.name == id)
				{
					ConstructColoringAnimalCanvas(animal, sprite);
				}
			}
		}
		
		// Canvases are initialized only after all of them are built, and the groups need the
		// initialized canvases and their ids.
		InitializeCanvases();
		CreateCanvasGroups(animal);
	}
	
	/// <summary>
	/// Constructs a coloring canvas and its evaluation on top of the given sprite.
	/// </summary>
	/// <param name="animal">The animal the sprite belongs to.</param>
	/// <param name="sprite">The sprite to build the canvas on.</param>
	private void ConstructColoringAnimalCanvas(ColoringAnimal animal, BudgeSprite sprite)
	{
		ColoringAnimalCanvas animalCanvas = CreateCanvas(sprite, animal);
		ColoringCanvasEvaluation evaluation = CreateCanvasEvaluation(animalCanvas);

		// CreateCanvasEvaluation already assigned this evaluation; setting it again unregisters
		// and registers the canvas a second time.
		animalCanvas.Evaluation = evaluation;
		if (animalCanvas.OutlineSprite != null)
		{
			animalCanvas.OutlineSprite.color = animal.OutlineColor;
		}
		m_Canvases.Add(animalCanvas);
	}
	
	/// <summary>
	/// Creates a canvas given a base sprite renderer.
	/// </summary>
	/// <returns>The new coloring animal canvas given as parameter.</returns>
	/// <param name="sprite">The renderer exposing the sprite animal to build on top of.</param>
	/// <param name="animal">The worflow manager animal entity with the desired colors.</param>
	private ColoringAnimalCanvas CreateCanvas(BudgeSprite sprite, ColoringAnimal animal)
	{
		// Step 1: Create the canvas and attach it to the child of a base renderer
		GameObject canvasObject = new GameObject(string.Format(CANVAS_NAME_FORMAT, sprite.name)); 

		ColoringAnimalCanvas canvas = canvasObject.AddComponent<ColoringAnimalCanvas>();
		canvas.transform.SetParent(sprite.transform, false);
		
		// Step 2: Create a quad to draw the canvas on
		Renderer canvasRenderer = GameAssetLoader.LoadAsset<Renderer>(RENDERER_PREFAB_NAME, PREFAB_PATH);
		canvasRenderer.transform.SetParent(canvas.transform, false);

		// Step 3: Propagate the mask texture and scale the quad appropriately
		SpriteData data = sprite.AtlasData.SpriteDataList[sprite.SpriteId];
		string maskPath = string.Format(MASK_TEXTURE_PATH, animal.Name, data.name);
		Texture2D maskTexture = Resources.Load<Texture2D>(maskPath);
		if (maskTexture != null)
		{
			canvasRenderer.material.SetTexture(m_MaskTexturePropertyName, maskTexture);
			// The quad is sized one unit per mask pixel, so a 256 by 128 mask gives a quad 256 by
			// 128 units.
			canvasRenderer.transform.localScale = new Vector3( maskTexture.width, maskTexture.height, 0);
		}
		else
		{
			Debug.LogError(string.Format("Failed to load texture at {0}.", maskPath), gameObject);
		}

		// Step 4: Align our canvas model on top of the original animal sprite by
		// inversing its scale and virtually pull it up right so it matches our sprite
		Vector3 centerModifier = Vector3.zero;
		Renderer spriteRenderer = sprite.GetComponent<Renderer>();
		if (animal.IsAnimated)
		{
			// On animated animals the quad is moved by half its size, to the right and down, so
			// its corner sits on the sprite pivot; a 256 by 128 quad goes to (128, -64).
			Vector3 localPosition = canvasRenderer.transform.localScale * 0.5F; 
			localPosition.y *= -1;
			localPosition.z = CANVAS_OFFSET_Z;
			canvasRenderer.transform.localPosition = localPosition;
			centerModifier = localPosition;
		}
		else
		{
			Vector3 localPosition = canvasRenderer.transform.localPosition + Vector3.forward * CANVAS_OFFSET_Z;
			canvasRenderer.transform.localPosition = localPosition;
			// On static animals the collider is centred on the sprite bounds, taken into canvas
			// space.
			centerModifier = canvas.transform.InverseTransformPoint(spriteRenderer.bounds.center);
		}
		
		canvas.Collider = canvas.gameObject.AddComponent<BoxCollider>();
		canvas.Collider.center = centerModifier;
		canvas.Collider.size = canvas.transform.InverseTransformVector(spriteRenderer.bounds.size);

		// Make sure we have a consistent hint anchor
		canvas.HintAnchor.localPosition = centerModifier;

		// Step 5: Give the brush the final information re: shader and the texture approach
		canvas.m_Renderer = canvasRenderer;
		canvas.m_FragmentShaderSource = m_FragmentShaderSource;
		canvas.m_VertexShaderSource = m_VertexShaderSource;
		canvas.m_SwallowsTouches = m_SwallowsTouches;
		// Keeps the brush size the same on screen whatever the part's size; with a canvas size of
		// 512 and a collider 256 wide, a brush scale of 1 becomes 2.
		canvas.BrushScale = m_BrushScale * canvas.m_CanvasSize / Mathf.Max(canvas.Collider.size.x, canvas.Collider.size.y);
		canvas.BrushTexture = m_BrushTexture;
		canvas.OutlineSprite = GetOutlineSprite(animal, sprite);

		// Auto fill object
		GameObject autoFillCanvasObject = GameObject.Instantiate(canvas.m_Renderer.gameObject);
		autoFillCanvasObject.transform.parent = canvas.m_Renderer.transform.parent;
		autoFillCanvasObject.transform.position = canvas.m_Renderer.transform.position + new Vector3(0, 0, 0.01f);
		autoFillCanvasObject.transform.localScale = canvas.m_Renderer.transform.localScale;
		canvas.AutofillRenderer = autoFillCanvasObject.GetComponent<Renderer>();

		canvas.CanvasSprite = sprite;

		// Decorate renderable childs with a proper ratio component so they can properly map to the UVs
		canvas.m_Renderer.gameObject.AddComponent<RendererRatioToUV>();

		// Parts whose sprite is fully transparent at build time start disabled.
		canvas.IsEnabled = sprite.color.a > 0;

		// Free colliders as they're not really reliable for our needs
		GameObject.Destroy(canvas.Collider);

		// Return the canvas
		return canvas;
	}
	
	/// <summary>
	/// Creates the canvas evaluation.
	/// </summary>
	/// <returns>The canvas evaluation.</returns>
	/// <param name="canvas">The canvas to evaluate</param>
	private ColoringCanvasEvaluation CreateCanvasEvaluation(ColoringAnimalCanvas canvas)
	{
		GameObject evaluationObject = new GameObject(string.Format(EVALUATION_NAME_FORMAT, canvas.name));
		ColoringCanvasEvaluation evaluation = evaluationObject.AddComponent<ColoringCanvasEvaluation>();
		canvas.Evaluation = evaluation;
		evaluation.transform.SetParent(canvas.transform, false);
		evaluation.Canvas = canvas;
		// Every canvas uses the same configured ratio.
		evaluation.CustomCompleteRatio = GetCanvasCompletionRatio();
		evaluation.Renderer = canvas.m_Renderer;
		evaluation.TextureName = m_MaskTexturePropertyName;
		// Needs the renderer and texture name set just above.
		evaluation.GenerateReadableTextureCheckpoints();

		return evaluation;
	}

	/// <summary>
	/// Initializes the canvases.
	/// </summary>
	private void InitializeCanvases()
	{
		foreach(ColoringAnimalCanvas canvas in m_Canvases)
		{
			canvas.Initialize(m_StartCrayonSFX, m_LoopCrayonSFX, m_EndCrayonSFX);
		}
	}

	/// <summary>
	/// Finds the equivalent of the given coloring animal portion name, a.k.a. a sprite
	/// only in white and black, representing the edging of a given asset. Lambs are
	/// really happy to have their pencil traces renderable here!
	/// </summary>
	/// <returns>The outline sprite representing the pencil markers still visible in the final render.</returns>
	/// <param name="animal">The animal to get sprites from.</param>
	/// <param name="sprite">The sprite to locate the outlines from.</param>
	private BudgeSprite GetOutlineSprite(ColoringAnimal animal, BudgeSprite sprite)
	{
		SpriteData data = sprite.AtlasData.SpriteDataList[sprite.SpriteId];
		BudgeSprite[] sprites = animal.GetComponentsInChildren<BudgeSprite>();
		foreach(BudgeSprite target in sprites)
		{
			SpriteData targetData = target.AtlasData.SpriteDataList[target.SpriteId];
			string targetName = targetData.name;
			// Outline sprites are found by atlas name: a part "Ear" uses the sprite "EarLine".
			string spriteOutlineName = data.name + OUTLINE_NAME_SUFFIX;
			if (targetName.Equals(spriteOutlineName))
			{
				// return the first match only.
				return target;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Gets the canvas completion ratio, using the configuration manager first.
	/// If no value is configured, the smallest positive value is returned.
	/// </summary>
	/// <returns>The canvas completion ratio.</returns>
	private float GetCanvasCompletionRatio()
	{
		float result = ConfigurationManager.Instance.GetFloatValue(CANVAS_COMPLETION_RATIO_CONFIGURATION_KEY, 0);
		if(result == 0)
		{
			// never use a zero ratio.
			result = float.Epsilon;
		}

		return result;
	}

	/// <summary>
	/// Creates the canvas groups which behave as a single canvas but spreads across multiple
	/// canvases.
	/// </summary>
	private void CreateCanvasGroups(ColoringAnimal animal)
	{
		// Load from Configuration Manager to edit designs
		LoadCanvasGroupsFromConfigurationManager(animal);

		// create the canvas groups
		foreach(ColoringCanvasGroupDefinition def in animal.CanvasGroups)
		{
			GameObject groupObj = new GameObject(CANVAS_GROUP_NAME);
			ColoringCanvasGroup group = groupObj.AddComponent<ColoringCanvasGroup>();
			groupObj.transform.SetParent(transform, false);

			// add the canvases in the group by canvas id
			foreach(ColoringAnimalCanvas canvas in m_Canvases)
			{
				if(def.CanvasIds.Contains(canvas.Id))
				{
					group.AddCanvas(canvas);
				}
			}

			 // A group is added even when none of its ids match a canvas; it is then empty.
			 m_GroupedCanvas.Add(group);
		}
	}

	/// <summary>
	/// Load the animal canvas groups from Configuration Manager if any is present
	/// </summary>
	/// <param name="animal">The animal.</param>
	private void LoadCanvasGroupsFromConfigurationManager(ColoringAnimal animal)
	{
		string key = string.Format(CANVAS_GROUPS_CONFIGURATION_KEY_FORMAT, animal.Name);
		ArrayList groups = ConfigurationManager.Instance.GetObjectValue(key, null) as ArrayList;
		if(groups != null)
		{
			// A configured entry replaces every group set on the animal, even when the list is
			// empty.
			animal.CanvasGroups.Clear();

			// Each entry must itself be an ArrayList, or the loop throws; entries that are empty
			// or not strings are skipped.
			foreach(ArrayList canvasIds in groups)
			{
				List<string> canvasIdList = new List<string>();
				
				for(int i = 0; i < canvasIds.Count; ++i)
				{
					string canvasId = canvasIds[i] as string;
					if(!string.IsNullOrEmpty(canvasId))
					{
						canvasIdList.Add(canvasId);
					}
				}

				ColoringCanvasGroupDefinition def = new ColoringCanvasGroupDefinition(canvasIdList);                  
				                                         
				animal.CanvasGroups.Add(def);
			}
		}
	}
	#endregion
}
