using System;
using System.Collections.Generic;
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

    [Fact]
    public void LoadMinigame_PlaysTheSoundsSequence_ThenMainMenuWithTheAnimalSavedCompleted()
    {
        // The player refused the microphone, so the recording minigame ends without recording.
        Environment.SetEnvironmentVariable(MICROPHONE_PERMISSION, "DENIED");

        // The cobra's sounds animal with one look-alike, which the recording view takes over.
        GameObject cobra = Prefab("Minigames/Sounds/Animals/Cobra");
        SoundsAnimal soundsAnimal = cobra.AddComponent<SoundsAnimal>();
        GameObject lookAlike = Child(cobra, "LookAlike");
        SoundsMinigameAnimal minigameAnimal = lookAlike.AddComponent<SoundsMinigameAnimal>();
        SoundRecordingAnimal recordingAnimal = lookAlike.AddComponent<SoundRecordingAnimal>();
        Set(soundsAnimal, "m_Type", GameEnums.eAnimal.COBRA);
        Set(soundsAnimal, "m_Animals", new List<SoundsMinigameAnimal> { minigameAnimal });
        Set(soundsAnimal, "m_Animation", PayoffAnimation(cobra));
        Set(recordingAnimal, "m_Type", GameEnums.eAnimal.COBRA);
        Set(recordingAnimal, "m_Animation", PayoffAnimation(lookAlike));

        // The sounds view: its state machine holds the complete state (the rounds' states are the
        // sounds minigame's own job), and its buttons slide between anchors.
        GameObject soundsViewObject = Prefab("Prefabs/Views/SoundsMinigameView");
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

        // The recording view with its microphone, and its scene setup's anchors.
        GameObject recordingViewObject = Prefab("Prefabs/Views/SoundRecordingView");
        SoundRecordingView recordingView = recordingViewObject.AddComponent<SoundRecordingView>();
        Set(recordingView, "m_Microphone", Child(recordingViewObject, "Microphone").AddComponent<GenericMicrophone>());
        GameObject setupObject = Prefab("Minigames/SceneSetups/SoundRecordingSceneSetup");
        SoundRecordingSceneSetup setup = setupObject.AddComponent<SoundRecordingSceneSetup>();
        setup.AnimalAnchor = Child(setupObject, "AnimalAnchor").transform;
        setup.MicrophoneAnchor = Child(setupObject, "MicrophoneAnchor").transform;
        setup.MicrophoneOffscreenAnchor = Child(setupObject, "MicrophoneOffscreenAnchor").transform;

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
    public void YesNoPopup_OkButtonClosesIt_ViewBelowReadsFromAndAction_OkOnTheResetPopupClearsTheProgress()
    {
        MainCamera();
        FlowManager.Instance.OpenView("MAIN_MENU", false);
        Frames(2);
        View mainMenu = CurrentView;

        GenericFunctions.ShowYesNoMessageBox("Start again?");
        Frames(2);
        Assert.Equal("YES_NO_POPUP", CurrentView.Key);
        Assert.Equal("Start again?", CurrentView.GetParameter("MESSAGE"));
        TapButton("YesButton");
        Assert.Same(mainMenu, CurrentView);
        Assert.Equal("YES_NO_POPUP", mainMenu.GetParameter(View.PARAMETER_FROM));
        Assert.Equal("OK", mainMenu.GetParameter(View.PARAMETER_ACTION));
        Assert.False(GenericFunctions.IsResetPopupConfirmed());

        AnimalData cobra = AnimalDataManager.Instance.GetAnimalData(GameEnums.eAnimal.COBRA);
        cobra.IsCompleted = true;
        GenericFunctions.ShowResetPopup();
        Frames(2);
        TapButton("NoButton");
        Assert.Equal("CANCEL", mainMenu.GetParameter(View.PARAMETER_ACTION));
        Assert.False(GenericFunctions.IsResetPopupConfirmed());
        Assert.True(cobra.IsCompleted);

        // OK: the main menu clears the progress and opens again as a new game.
        GenericFunctions.ShowResetPopup();
        Frames(2);
        TapButton("YesButton");
        Assert.Equal("SETTINGS_RESET_POPUP", mainMenu.GetParameter(View.PARAMETER_FROM));
        Assert.False(cobra.IsCompleted);
        Assert.Equal("MAIN_MENU", CurrentView.Key);
        Assert.NotSame(mainMenu, CurrentView);
    }

    // Taps the popup's button on its collider (the popup prefab would give it one).
    private static void TapButton(string buttonName)
    {
        Transform button = CurrentView.transform.Find(buttonName);
        button.gameObject.AddComponent<BoxCollider>();
        Tap(button);
    }
}
