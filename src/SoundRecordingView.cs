using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Implementation of CustomMinigameView for SoundRecording. Contains a Microphone that the user uses to
/// record audio, while an animal cycles through various colors.
/// </summary>
public class SoundRecordingView : CustomMinigameView
{
	//=============================================================//
	// Constants
	//=============================================================//
	private const float INTRO_TRANSITION_TIME = 0.5f; // seconds
	/// <summary>
	/// Recorded silence longer than this is trimmed when a recording completes, using
	/// MIN_VOLUME_THRESHOLD as the cutoff for silence.
	/// </summary>
	private const float MAX_SILENCE_TIME = 2f; // seconds
	private const float MICROPHONE_SPARKS_VOLUME_THRESHOLD = 0.2f;
	/// <summary>
	/// A clip shorter than this after trimming counts as too quiet and sends the player to TryAgain
	/// instead of finishing.
	/// </summary>
	private const float MIN_RECORDING_LENGTH = 0.1f; // seconds
	private const float MIN_VOLUME_THRESHOLD = 0.2f;
	/// <summary>
	/// Compared against m_RecordingAttemptCount to decide whether the player's own clip or the
	/// animal's default voice is played back.
	/// </summary>
	private const int MAX_RECORDING_RETRIES = 2;
	private const float MIN_COLOR_CHANGE_SPEED = 1f;
	private const float MAX_COLOR_CHANGE_SPEED = 1.5f;

	//=============================================================//
	// Member Variables
	//=============================================================//
	[SerializeField] SoundRecordingMicrophoneSparks m_MicrophoneSparks = null;
	[SerializeField] GenericMicrophone m_Microphone = null;
	[SerializeField] AudioClip m_ShowMicrophoneSFX = null;

	private SoundRecordingAnimal m_SoundRecordingAnimal = null;
	private SoundsAnimal m_SoundsAnimalGroup = null;
	private Action m_MicrophoneSlideAnimationCallback = null;
	/// <summary>
	/// Incremented only by TryAgain; 0 on the first recording, 1 and 2 on the retries, 3 once the
	/// retries are used up.
	/// </summary>
	private float m_RecordingAttemptCount = 0;

	//=============================================================//
	// Static Member Variables
	//=============================================================//
	private static readonly string ON_MICROPHONE_HIDDEN_CALLBACK = "OnMicrophoneSlideOutDone";
	/// <summary>
	/// iTween calls these by method name on the view's GameObject, so renaming
	/// OnMicrophoneSlideInDone or OnMicrophoneSlideOutDone breaks the callbacks without a compile
	/// error.
	/// </summary>
	private static readonly string ON_MICROPHONE_SHOWN_CALLBACK = "OnMicrophoneSlideInDone";

	//=============================================================//
	// Private Methods
	//=============================================================//
	/// <summary>
	/// Unregisters the Microphone Observer.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

        // Remove the Observer
        if (m_Microphone != null)
        {
            m_Microphone.UnregisterObserver(this);
        }
	}

	/// <summary>
	/// Loads starting game assets, including animal modifications
	/// </summary>
	protected override void LoadAssets()
	{
		base.LoadAssets();
		
		// Keeps the animal's current x and y and takes only the depth from the scene anchor, so
		// the intro tween starts from where the animal already is.
		Vector3 startPos = m_MinigameAnimal.transform.position;
		startPos.z = SceneSetup.AnimalAnchor.position.z;
		m_MinigameAnimal.transform.position = startPos;
		m_Microphone.transform.position = CustomSceneSetup.MicrophoneOffscreenAnchor.position;
		m_SoundRecordingAnimal = m_MinigameAnimal as SoundRecordingAnimal;
	}

	/// <summary>
	/// Loads asset for background minigame animal
	/// </summary>
	/// <returns>MinigameAnimal generated from asset loaded for the minigame</returns>
	/// <param name="minigameData">Minigame data for asset loaded for the minigame</param>
	protected override MinigameAnimal LoadMinigameAnimal(MinigameData minigameData)
	{
		CustomGameplayController gameplayController = m_GameplayController as CustomGameplayController;
		GameObject sharedSoundsAnimal = gameplayController.GetPersistentObject<GameObject>("PersistentAnimal");
		m_SoundsAnimalGroup = sharedSoundsAnimal.GetComponent<SoundsAnimal>();
		// Reparenting ties the shared persistent animal's lifetime to this view, so it is
		// destroyed along with the minigame.
		m_SoundsAnimalGroup.transform.parent = transform; // Parent it so when game is destroyed, so is it
		// Find returns null when no animal is flagged correct, so the .gameObject access throws;
		// one animal must be flagged before this view loads.
		GameObject selectedSoundsAnimal = m_SoundsAnimalGroup.Animals.Find(animal => animal.IsCorrectAnimal).gameObject;
		SoundRecordingAnimal selectedAnimal = selectedSoundsAnimal.GetComponent<SoundRecordingAnimal>();
		selectedAnimal.Init(selectedSoundsAnimal.GetComponent<SoundsMinigameAnimal>());
		selectedAnimal.Microphone = m_Microphone;
		return selectedSoundsAnimal.GetComponent<MinigameAnimal>();
	}
	
	/// <summary>
	/// Tells the view that it's time to start recording and begin the minigame
	/// </summary>
	protected override void OnIntroVOsEnded()
	{
		ShowMicrophone();
		StartRecordingMinigame();
		
		base.OnIntroVOsEnded();
	}
	
	/// <summary>
	/// Draws the microphone amplitude along the mike sparks.
	/// </summary>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		// Amplitude is cast straight to float, so this microphone must only ever notify with a
		// float argument.
		if (m_Microphone.Equals(subject) && m_Microphone.IsRecording)
		{
			m_MicrophoneSparks.InputAmplitude = (float)args;
		}
	}

	/// <summary>
	/// Opening animations including Animal intro transitions
	/// </summary>
	protected override void OnOpeningSequence(Action onDone)
	{
		// Hide the animals that aren't involved in this minigame
		foreach(SoundsMinigameAnimal animal in m_SoundsAnimalGroup.Animals)
		{
			if(!animal.IsCorrectAnimal)
			{
				// Each animal is expected to sit directly under a UIPanel; a different hierarchy
				// gives a null panel here.
				UIPanel panel = animal.transform.parent.GetComponent<UIPanel>();
				panel.m_AnimationDuration = 0.5f;
				panel.Hide();
			}
		}

		PlayAnimalIntroTransition();
		// The base opening sequence runs at once rather than from OnMicrophoneSlideInDone, so
		// onDone does not wait for the intro tween.
		base.OnOpeningSequence(onDone);
	}
	
	/// <summary>
	/// Called when the microphone has slid in
	/// </summary>
	protected void OnMicrophoneSlideInDone(Action onDone)
	{
		base.OnOpeningSequence(onDone);
	}
	
	/// <summary>
	/// Called when the microphone has slid out
	/// </summary>
	protected void OnMicrophoneSlideOutDone(Action onDone)
	{
		base.OnClosingSequence(onDone);
	}
	
	/// <summary>
	/// Handles game completion wrapper subcalss logic
	/// </summary>
	protected override void OnMiniGameCompleteWrapper()
	{
		// Order matters: recording is stopped and colors frozen before saving, then the playback
		// animation runs.
		StopInactivityTimers();
		StopRecording();
		m_SoundRecordingAnimal.StopChangingColors();
		SaveAnimalData();
		PlayMinigameCompleteAnimation();
	}

	/// <summary>
	/// Runs the final successful completion of the minigame
	/// </summary>
	private void OnMinigameCompleteSuccess()
	{
		PlayPayoffMusic();
		HideMicrophone();
		PlayPayoffAnimation();
	}
	
	/// <summary>
	/// Playback the started recording. If the player doesn't make enough noise
	/// then the game will have them try again.
	/// </summary>
	private void OnRecordingComplete()
	{
		m_MicrophoneSparks.Hide();
		// Clip length is checked after the completion handlers registered earlier have trimmed
		// silence, so an all-quiet take falls under the minimum.
		if (m_Microphone.Clip.length >= MIN_RECORDING_LENGTH)
		{
			OnMiniGameCompleteWrapper();
		}
		else
		{
			m_Microphone.Reset();
			TryAgain();
		}
	}

	/// <summary>
	/// Plays the minigame complete animation on the animal. Has the player's recording
	/// played through the animal for their first two tries and then the animal's
	/// default voiceover for the last time.
	/// </summary>
	private void PlayMinigameCompleteAnimation()
	{
		// With MAX_RECORDING_RETRIES = 2, attempt counts 0 and 1 play the player's recording; at 2
		// or more the animal's default voice is used.
		bool playsPlayerRecording = (m_RecordingAttemptCount < MAX_RECORDING_RETRIES);
		AudioClip defaultAnimalVoice = m_SoundRecordingAnimal.Animal.AnimalVoiceSFX;
		AudioClip clip = (playsPlayerRecording) ? m_Microphone.Clip : defaultAnimalVoice;
		m_SoundRecordingAnimal.Animal.PlayOpenMouthAnimation(OnMinigameCompleteSuccess, clip);
	}
	
	/// <summary>
	/// Goes back to recording the user
	/// </summary>
	private void TryAgain()
	{
		m_RecordingAttemptCount++;
		if (m_RecordingAttemptCount == 1)
		{
			VOController.Instance.PlayVO(VOData.EVMEVANCC_ANIMALSOUNDS_MICAGAIN01, StartRecording);
		}
		else if (m_RecordingAttemptCount == 2)
		{
			VOController.Instance.PlayVO(VOData.EVMEVANCC_ANIMALSOUNDS_MICAGAIN02, StartRecording);
		}
		else if (m_RecordingAttemptCount >= 2) // If the user has tried enough
		{
			VOController.Instance.PlayVO(VOData.EVMEVANCC_ANIMALSOUNDS_MICLAST, OnMiniGameCompleteWrapper);
		}
	}

	/// <summary>
	/// Shows the mikes sparks, starts the animal's colors cycling and starts the microphone
	/// </summary>
	private void StartRecording()
	{
		if (m_MicrophoneSparks != null)
		{
			m_MicrophoneSparks.Show();
		}
		m_SoundRecordingAnimal.StartChangingColors();
		m_Microphone.Record();
	}

	/// <summary>
	/// Hides the mike sparks and stops the microphone
	/// </summary>
	private void StopRecording()
	{
		if (m_MicrophoneSparks != null)
		{
			m_MicrophoneSparks.Hide();
		}
		m_Microphone.Stop();
	}

	/// <summary>
	/// Begins the start recording process
	/// </summary>
	private void StartRecordingMinigame()
	{
		// Recording starts if the device mic is unrestricted, or if both statuses report GRANTED;
		// otherwise the game finishes without recording.
		if (Permissions.GetDeviceStatus(Permissions.eMediaType.MIC) == Permissions.eStatusType.UNRESTRICTED ||
		   (Permissions.GetBudgeStatus(Permissions.eMediaType.MIC) == Permissions.eStatusType.GRANTED &&
		   Permissions.GetDeviceStatus(Permissions.eMediaType.MIC) == Permissions.eStatusType.GRANTED))
		{
			// Register observer
			m_Microphone.RegisterObserver(this);
			// Handlers run in the order added: stop colors, trim silence, save, then check the
			// length.
			m_Microphone.m_OnRecordingComplete += m_SoundRecordingAnimal.StopChangingColors;
			m_Microphone.m_OnRecordingComplete += () => { m_Microphone.TrimSilence(MIN_VOLUME_THRESHOLD, MAX_SILENCE_TIME); };
			// The clip is saved under the current item's name, so each item keeps its own file.
			m_Microphone.m_OnRecordingComplete += () => { m_Microphone.Save(System.IO.Path.Combine(GameConstants.ANIMAL_SOUNDS_PATH, m_GameplayController.CurrentMinigameData.Item), null); };
			m_Microphone.m_OnRecordingComplete += OnRecordingComplete;
			// Assign a random animation speed for the animal change animation
			m_SoundRecordingAnimal.ColorRampSpeed = UnityEngine.Random.Range(MIN_COLOR_CHANGE_SPEED, MAX_COLOR_CHANGE_SPEED);
			StartRecording();
		}
		else
		{
			OnMiniGameCompleteWrapper();
		}
	}
	
	/// <summary>
	/// Playing animal intro transition
	/// </summary>
	private void PlayAnimalIntroTransition()
	{
		Hashtable positionArgs = new Hashtable();
		positionArgs.Add("position", CustomSceneSetup.AnimalAnchor.position);
		positionArgs.Add("time", INTRO_TRANSITION_TIME);
		
		Hashtable scaleArgs = new Hashtable();
		scaleArgs.Add("scale", CustomSceneSetup.AnimalAnchor.localScale);
		scaleArgs.Add("time", INTRO_TRANSITION_TIME);
		
		iTween.MoveTo(m_MinigameAnimal.gameObject, positionArgs);
		iTween.ScaleTo(m_MinigameAnimal.gameObject, scaleArgs);
	}

	/// <summary>
	/// Slides the microphone off screen.
	/// </summary>
	private void HideMicrophone(Action onDone = null)
	{
		Hashtable positionArgs = new Hashtable();
		positionArgs.Add("position", CustomSceneSetup.MicrophoneOffscreenAnchor.position);
		positionArgs.Add("time", INTRO_TRANSITION_TIME);
		if (onDone != null)
		{
			// The completion callback is attached only when onDone is given; without it the slide
			// just plays.
			positionArgs.Add("oncomplete", ON_MICROPHONE_HIDDEN_CALLBACK);
			positionArgs.Add("oncompleteparams", onDone);
			positionArgs.Add("oncompletetarget", gameObject);
		}

		iTween.MoveTo(m_Microphone.gameObject, positionArgs);
	}

	/// <summary>
	/// Slides the microphone onto the screen
	/// </summary>
	private void ShowMicrophone(Action onDone = null)
	{
		AudioManager.Instance.PlaySFX(m_ShowMicrophoneSFX);

		Hashtable positionArgs = new Hashtable();
		positionArgs.Add("position", CustomSceneSetup.MicrophoneAnchor.position);
		positionArgs.Add("time", INTRO_TRANSITION_TIME);
		if (onDone != null)
		{
			positionArgs.Add("oncomplete", ON_MICROPHONE_SHOWN_CALLBACK);
			positionArgs.Add("oncompleteparams", onDone);
			positionArgs.Add("oncompletetarget", gameObject);
		}
		
		iTween.MoveTo(m_Microphone.gameObject, positionArgs);
	}

	//=============================================================//
	// Private Members
	//=============================================================//
	private SoundRecordingSceneSetup CustomSceneSetup { get { return SceneSetup as SoundRecordingSceneSetup; } }
}
