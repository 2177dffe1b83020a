using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The flow that joins the screens: a minigame sequence from its first view back to the globe, and a
/// yes-no popup closed by its button.
/// </summary>
public class FlowTests : GameTest
{
    private const string MICROPHONE_PERMISSION = "MICROPHONE_PERMISSION";

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable(MICROPHONE_PERMISSION, null);
        base.Dispose();
    }

    // A payoff animation of one second.
    private static Animation Payoff(GameObject target)
    {
        Animation animation = target.AddComponent<Animation>();
        animation.clip = new AnimationClip { name = "Payoff", length = 1f };
        return animation;
    }

    private static View CurrentView
    {
        get { return FlowManager.Instance.CurrentView; }
    }

    [Fact]
    public void LoadMinigame_PlaysTheSoundsSequence_ThenMainMenuWithTheAnimalSavedCompleted()
    {
        // The player refused the microphone, so the recording minigame ends without recording.
        Environment.SetEnvironmentVariable(MICROPHONE_PERMISSION, "DENIED");
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        // The cobra's sounds animal with one look-alike, which the recording view takes over.
        GameObject cobra = Child(prefabs, "Cobra");
        SoundsAnimal soundsAnimal = cobra.AddComponent<SoundsAnimal>();
        GameObject lookAlike = Child(cobra, "LookAlike");
        SoundsMinigameAnimal minigameAnimal = lookAlike.AddComponent<SoundsMinigameAnimal>();
        SoundRecordingAnimal recordingAnimal = lookAlike.AddComponent<SoundRecordingAnimal>();
        Set(soundsAnimal, "m_Type", GameEnums.eAnimal.COBRA);
        Set(soundsAnimal, "m_Animals", new List<SoundsMinigameAnimal> { minigameAnimal });
        Set(soundsAnimal, "m_Animation", Payoff(cobra));
        Set(recordingAnimal, "m_Type", GameEnums.eAnimal.COBRA);
        Set(recordingAnimal, "m_Animation", Payoff(lookAlike));
        Resources.Add("Minigames/Sounds/Animals/Cobra", cobra);

        // The sounds view: its state machine holds the complete state (the rounds' states are the
        // sounds minigame's own job), and its buttons slide between anchors.
        GameObject soundsViewObject = Child(prefabs, "SoundsMinigameView");
        SoundsMinigameView soundsView = soundsViewObject.AddComponent<SoundsMinigameView>();
        GameObject contextObject = Child(soundsViewObject, "States");
        Set(soundsView, "m_AnimalSoundsContext", contextObject.AddComponent<AnimalSoundsContext>());
        AnimalSoundsCompleteState completeState = Child(contextObject, "Complete").AddComponent<AnimalSoundsCompleteState>();
        completeState.m_AnimalSoundsStateId = eAnimalSoundsStateId.COMPLETE_STATE;
        Set(completeState, "m_MinigameView", soundsView);
        Transform buttons = Child(soundsViewObject, "Buttons").transform;
        Set(soundsView, "m_ButtonsContainer", buttons);
        Set(soundsView, "m_ButtonsHiddenAnchor", buttons);
        Set(soundsView, "m_ButtonsVisibleAnchor", buttons);
        Resources.Add("Prefabs/Views/SoundsMinigameView", soundsViewObject);

        // The recording view with its microphone, and its scene setup's anchors.
        GameObject recordingViewObject = Child(prefabs, "SoundRecordingView");
        SoundRecordingView recordingView = recordingViewObject.AddComponent<SoundRecordingView>();
        Set(recordingView, "m_Microphone", Child(recordingViewObject, "Microphone").AddComponent<GenericMicrophone>());
        Resources.Add("Prefabs/Views/SoundRecordingView", recordingViewObject);
        GameObject setupObject = Child(prefabs, "SoundRecordingSceneSetup");
        SoundRecordingSceneSetup setup = setupObject.AddComponent<SoundRecordingSceneSetup>();
        setup.AnimalAnchor = Child(setupObject, "AnimalAnchor").transform;
        setup.MicrophoneAnchor = Child(setupObject, "MicrophoneAnchor").transform;
        setup.MicrophoneOffscreenAnchor = Child(setupObject, "MicrophoneOffscreenAnchor").transform;
        Resources.Add("Minigames/SceneSetups/SoundRecordingSceneSetup", setupObject);

        // The game has started on the globe, where the player picks the cobra.
        new GameObject("GameStart").AddComponent<GameStart>();
        Frames(2);
        SequenceData sequence = GameplayManager.Instance.GetSequenceData("MainScene", "Cobra");
        GameplayController.Instance.LoadMinigame("MainScene", "Cobra", true);
        Frames(2);
        Assert.Equal("SoundsMinigameView", CurrentView.Key);
        Assert.Same(sequence.Minigames[0], Get<MinigameData>(CurrentView, "m_MinigameData"));

        // After the intro line the rounds run; the last correct pick hands over to the complete state.
        EngineLoop.Run(2f);
        AnimalSoundsContext context = CurrentView.GetComponentInChildren<AnimalSoundsContext>();
        context.ShuffleButtons();
        context.SetCurrentState(eAnimalSoundsStateId.COMPLETE_STATE);
        EngineLoop.Run(5f);
        Assert.Equal("SoundRecordingView", CurrentView.Key);
        Assert.Same(sequence.Minigames[1], Get<MinigameData>(CurrentView, "m_MinigameData"));

        EngineLoop.Run(5f);
        Assert.Equal("MAIN_MENU", CurrentView.Key);
        Assert.Equal(GameEnums.eAnimal.COBRA, CurrentView.GetParameter(MainMenuView.PARAMETER_COMPLETED_ANIMAL));

        // Saved: a new run reads it back.
        EngineLoop.Reset();
        Assert.True(AnimalDataManager.Instance.GetAnimalData(GameEnums.eAnimal.COBRA).IsCompleted);
    }

    [Fact]
    public void YesNoPopup_OkButtonClosesIt_ViewBelowReadsFromAndAction_ResetConfirmedOnlyFromResetPopup()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        FlowManager.Instance.OpenView("MAIN_MENU", false);
        Frames(2);
        View mainMenu = CurrentView;

        GenericFunctions.ShowYesNoMessageBox("Start again?");
        Frames(2);
        Assert.Equal("YES_NO_POPUP", CurrentView.Key);
        Assert.Equal("Start again?", CurrentView.GetParameter("MESSAGE"));
        TapButton(camera, "YesButton");
        Assert.Same(mainMenu, CurrentView);
        Assert.Equal("YES_NO_POPUP", mainMenu.GetParameter(View.PARAMETER_FROM));
        Assert.Equal("OK", mainMenu.GetParameter(View.PARAMETER_ACTION));
        Assert.False(GenericFunctions.IsResetPopupConfirmed());

        GenericFunctions.ShowResetPopup();
        Frames(2);
        TapButton(camera, "NoButton");
        Assert.Equal("CANCEL", mainMenu.GetParameter(View.PARAMETER_ACTION));
        Assert.False(GenericFunctions.IsResetPopupConfirmed());

        GenericFunctions.ShowResetPopup();
        Frames(2);
        TapButton(camera, "YesButton");
        Assert.Equal("SETTINGS_RESET_POPUP", mainMenu.GetParameter(View.PARAMETER_FROM));
        Assert.True(GenericFunctions.IsResetPopupConfirmed());
    }

    // Taps the popup's button on its collider (the popup prefab would give it one).
    private static void TapButton(Camera camera, string buttonName)
    {
        Transform button = CurrentView.transform.Find(buttonName);
        button.gameObject.AddComponent<BoxCollider>();
        Vector3 point = camera.WorldToScreenPoint(button.position);
        Input.SetMouse(point, true);
        EngineLoop.Step();
        Input.SetMouse(point, false);
        EngineLoop.Step();
    }
}
