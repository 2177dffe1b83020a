using UnityEngine;


/// <summary>
/// Base class for the state. Implements State.
/// </summary>
public class AnimalSoundsState : State
{
	//=============================================================//
	// Member Variables
	//=============================================================//
	[TypeSafeEnum(typeof(eAnimalSoundsStateId))]
	public string m_AnimalSoundsStateId = "";
	protected AnimalSoundsContext m_AnimalSoundsContext = null;
	
	//=============================================================//
	// Protected Methods
	//=============================================================//	
	/// <summary>
	/// Method called when the object gets instantiated.
	/// </summary>
	virtual protected void Awake()
    {
		// The state ID is set in Awake so it is ready before the machine looks states up.
		StateId = m_AnimalSoundsStateId;
    }
	
	/// <summary>
	/// Initialization
	/// </summary>
	override protected void Start()
	{
		base.Start();
		// The context is fetched in Start, so OnBegin must not run before Start.
		m_AnimalSoundsContext = m_CurrentContext as AnimalSoundsContext;
	}
	
	//=============================================================//
	// Public Methods
	//=============================================================//
	/// <summary>
	/// Method called when the state machine begins
	/// </summary>
	override public void OnBegin()
	{
		base.OnBegin();
		// Buttons start disabled on every state; only the input state turns them back on.
		m_AnimalSoundsContext.SetButtonsActive(false);
	}
}
