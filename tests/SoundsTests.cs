/*
 * Drives the Cobra sequence end to end: the microphone permission prompt, the three-round
 * animal-sounds minigame and the recording of the player's own take. The constructor saves and
 * clears the microphone environment variables and budge status, and Dispose puts them back. The
 * Build methods assemble views, scene setups and animal groups on prefab objects, wiring private
 * fields through Set. RunUntil advances the engine, recording which clips the AudioManager plays.
 * The tests then assert on those clip names, the telemetry lines captured from the log, the
 * current view and the saved animal data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The microphone permission prompt before a Sounds sequence, the animal-sounds minigame and the recording of the
/// player's own version, run through the flow with the views, scene setups and animal prefab built as their prefabs
/// would hold them.
/// </summary>
public class SoundsTests : GameTest
{
    /// <summary>
    /// Environment variables read by the microphone and permission code; each test starts with all
    /// three unset.
    /// </summary>
    private static readonly string[] s_Variables = { "MICROPHONE_PERMISSION", "MICROPHONE_PERMISSION_ANSWER", "MICROPHONE_WAV" };
    private const string BUZZER = "EVMEVANCC_IG_BadBuzzer";

    /// <summary>
    /// Values from before the test, restored in Dispose so one test's settings do not leak into the
    /// next.
    /// </summary>
    private readonly string[] m_SavedVariables;
    private readonly Permissions.eStatusType m_SavedBudgeStatus;
    /// <summary>
    /// The voice given to the correct animal; Pick tells the right animal from the others by
    /// comparing against this exact clip.
    /// </summary>
    private readonly AudioClip m_CorrectSFX = Clip("Hiss");
    // Clip names in the order they were first heard through the AudioManager.
    private readonly List<string> m_Heard = new List<string>();
    /// <summary>
    /// Payloads of log lines that start with "Telemetry ", kept in the order they were logged.
    /// </summary>
    private readonly List<string> m_Telemetry = new List<string>();

    public SoundsTests()
    {
        // Captured before clearing, so Dispose can restore each variable to its earlier value,
        // including unset.
        m_SavedVariables = Array.ConvertAll(s_Variables, Environment.GetEnvironmentVariable);
        m_SavedBudgeStatus = Permissions.GetBudgeStatus(Permissions.eMediaType.MIC);
        // Setting an environment variable to null removes it.
        Array.ForEach(s_Variables, variable => Environment.SetEnvironmentVariable(variable, null));
        // The animal data cache is static: it would keep animals read from another test's data folder.
        AnimalDataManager.Instance.UnloadAnimalData();
        // Adds the logMessageReceived handler that fills m_Telemetry.
        Application.logMessageReceived += (message, stackTrace, type) =>
        {
            if (message.StartsWith("Telemetry "))
            {
                m_Telemetry.Add(message.Substring("Telemetry ".Length));
            }
        };

        MainCamera();
        // The scene's audio, there before any voice-over plays.
        new GameObject("AudioManager").AddComponent<AudioManager>();
    }

    /// <summary>
    /// Restores the variables and the microphone status and drops the cached animal data before
    /// base.Dispose runs.
    /// </summary>
    public override void Dispose()
    {
        for (int i = 0; i < s_Variables.Length; i++)
        {
            Environment.SetEnvironmentVariable(s_Variables[i], m_SavedVariables[i]);
        }
        Permissions.SetBudgeStatus(Permissions.eMediaType.MIC, m_SavedBudgeStatus);
        AnimalDataManager.Instance.UnloadAnimalData();
        base.Dispose();
    }

    #region Building
    private static AudioClip Clip(string name)
    {
        // 8820 samples at 44100 Hz, mono, make a 0.2 s clip; the playback test depends on that
        // length.
        return AudioClip.Create(name, 8820, 1, 44100, false);
    }

    private static T Button<T>(GameObject parent, string name, float x, float y) where T : UIButton
    {
        GameObject button = Child(parent, name, x, y);
        // A collider gives the button something for a tap to hit.
        button.AddComponent<BoxCollider>();
        return button.AddComponent<T>();
    }

    /// <summary>
    /// The key is both the view's key and the last part of its prefab path; Yes and No sit 4 units
    /// apart.
    /// </summary>
    private void BuildDialog<T>(string key) where T : DialogView
    {
        GameObject view = Prefab("Prefabs/Views/" + key);
        T dialog = view.AddComponent<T>();
        Set(dialog, "m_YesButton", Button<UIButton>(view, "YesButton", -2, 0));
        Set(dialog, "m_NoButton", Button<UIButton>(view, "NoButton", 2, 0));
        // Only the permission view has a privacy-settings button and a reference to its Yes
        // button's transform.
        if (dialog is MicrophonePermissionView)
        {
            Set(dialog, "m_PrivacySettingsButton", Button<UIButton>(view, "PrivacySettingsButton", 0, -2));
            // Finds the YesButton created two lines up rather than making a second one.
            Set(dialog, "m_YesButtonTransform", view.transform.Find("YesButton"));
        }
    }

    private static void Payoff(MinigameAnimal animal)
    {
        Set(animal, "m_Animation", PayoffAnimation(animal.gameObject));
        Set(animal, "m_Type", GameEnums.eAnimal.COBRA);
    }

    /// <summary>
    /// Each state's id is both its child object's name and its m_AnimalSoundsStateId.
    /// </summary>
    private static void State<T>(AnimalSoundsContext context, string id) where T : AnimalSoundsState
    {
        Add<T>(context.gameObject, id).m_AnimalSoundsStateId = id;
    }

    // The Cobra sequence: the sounds minigame view, its scene setup and the three look-alike cobras (each may turn
    // out to be the one recorded), then the recording view and its scene setup.
    private void BuildSounds()
    {
        GameObject group = Prefab("Minigames/Sounds/Animals/Cobra");
        SoundsAnimal soundsAnimal = group.AddComponent<SoundsAnimal>();
        Payoff(soundsAnimal);
        List<SoundsMinigameAnimal> animals = new List<SoundsMinigameAnimal>();
        // Each look-alike cobra also carries a SoundRecordingAnimal, so whichever one ends the
        // minigame can serve in the recording view.
        for (int i = 0; i < 3; i++)
        {
            animals.Add(Add<Cobra>(group, "Cobra" + i));
            Payoff(animals[i].gameObject.AddComponent<SoundRecordingAnimal>());
        }
        Set(soundsAnimal, "m_Animals", animals);
        Set(soundsAnimal, "m_CorrectSFX", m_CorrectSFX);
        // Two wrong voices for three animals: in each round one animal holds m_CorrectSFX and the
        // other two hold these.
        Set(soundsAnimal, "m_IncorrectSFX", new List<AudioClip> { Clip("Roar"), Clip("Hoot") });

        SoundsMinigameSceneSetup setup = Prefab("Minigames/SceneSetups/SoundsMinigameSceneSetup").AddComponent<SoundsMinigameSceneSetup>();
        List<Transform> anchors = new List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            // Anchors at x = -3, 0 and 3 (3 * i - 3), matching the button positions below.
            anchors.Add(Add<UIPanel>(setup.gameObject, "SoundButtonAnchor" + i, 3 * i - 3, 1).transform);
        }
        setup.SoundButtonAnchors = anchors;
        Set(setup, "m_InactivityHintAnchor", Child(setup.gameObject, "InactivityHintAnchor", 0, -4).transform);

        GameObject view = Prefab("Prefabs/Views/SoundsMinigameView");
        SoundsMinigameView soundsView = view.AddComponent<SoundsMinigameView>();
        AnimalSoundsContext context = Add<AnimalSoundsContext>(view, "AnimalSoundsContext");
        State<AnimalSoundsInitializationState>(context, eAnimalSoundsStateId.INITIALIZATION_STATE);
        State<AnimalSoundsAnimalsEnterState>(context, eAnimalSoundsStateId.ANIMALS_ENTER_STATE);
        State<AnimalSoundsAnimalsUserInputState>(context, eAnimalSoundsStateId.ANIMALS_USER_INPUT_STATE);
        State<AnimalSoundsAnimalsUserInputCorrectState>(context, eAnimalSoundsStateId.ANIMALS_USER_INPUT_CORRECT_STATE);
        State<AnimalSoundsAnimalsUserInputIncorrectState>(context, eAnimalSoundsStateId.ANIMALS_USER_INPUT_INCORRECT_STATE);
        State<AnimalSoundsCompleteState>(context, eAnimalSoundsStateId.COMPLETE_STATE);
        // The user-input state gets the inactivity hint and the complete state gets the view it
        // ends.
        Set(context.GetComponentInChildren<AnimalSoundsAnimalsUserInputState>(true), "m_InactivityHint", Add<MoveToTargetHint>(view, "Hint"));
        Set(context.GetComponentInChildren<AnimalSoundsCompleteState>(true), "m_MinigameView", soundsView);
        GameObject container = Child(view, "Buttons", 0, -10);
        List<SoundsMinigameButton> buttons = new List<SoundsMinigameButton>();
        for (int i = 0; i < 3; i++)
        {
            // The buttons lie inside the container, which starts at the hidden anchor's height (y
            // = -10); ButtonsVisibleAnchor sits at y = -3.
            buttons.Add(Button<SoundsMinigameButton>(container, "SoundButton" + i, 3 * i - 3, 0));
            foreach (string sprite in new[] { "m_ButtonSprite", "m_ButtonInsideSprite", "m_ButtonIconSprite" })
            {
                // Each of the three sprite fields gets its own BudgeSprite child, named after the
                // field.
                Set(buttons[i], sprite, Add<BudgeSprite>(buttons[i].gameObject, sprite));
            }
        }
        Set(soundsView, "m_AnimalSoundsContext", context);
        Set(soundsView, "m_Buttons", buttons);
        Set(soundsView, "m_ButtonsContainer", container.transform);
        Set(soundsView, "m_ButtonsHiddenAnchor", Child(view, "ButtonsHiddenAnchor", 0, -10).transform);
        Set(soundsView, "m_ButtonsVisibleAnchor", Child(view, "ButtonsVisibleAnchor", 0, -3).transform);

        // The recording scene setup puts the animal left of centre and gives the microphone an
        // on-screen and an off-screen anchor.
        SoundRecordingSceneSetup recordingSetup = Prefab("Minigames/SceneSetups/SoundRecordingSceneSetup").AddComponent<SoundRecordingSceneSetup>();
        recordingSetup.AnimalAnchor = Child(recordingSetup.gameObject, "AnimalAnchor", -1, 0).transform;
        recordingSetup.MicrophoneAnchor = Child(recordingSetup.gameObject, "MicrophoneAnchor", 3, -2).transform;
        recordingSetup.MicrophoneOffscreenAnchor = Child(recordingSetup.gameObject, "MicrophoneOffscreenAnchor", 10, -2).transform;

        GameObject recording = Prefab("Prefabs/Views/SoundRecordingView");
        SoundRecordingView recordingView = recording.AddComponent<SoundRecordingView>();
        GenericMicrophone microphone = Add<GenericMicrophone>(recording, "Microphone");
        microphone.m_DefaultClipLength = 2;
        SoundRecordingMicrophoneSparks sparks = Add<SoundRecordingMicrophoneSparks>(recording, "MicrophoneSparks");
        Set(sparks, "m_SparksVisual", Add<BudgeSprite>(sparks.gameObject, "SparksVisual"));
        Set(recordingView, "m_Microphone", microphone);
        Set(recordingView, "m_MicrophoneSparks", sparks);
        Set(recordingView, "m_ShowMicrophoneSFX", Clip("MicrophoneIn"));
    }

    // 2 s, mono, 8 kHz: 0.5 s of silence, 0.5 s of a loud tone, 1 s of silence.
    private string WriteTake()
    {
        // A 16-bit mono PCM WAV: the data chunk is 2 s × 8000 samples × 2 bytes = 32000 bytes (4 *
        // rate). The RIFF size is that plus 36 header bytes, and the byte rate is 2 * rate =
        // 16000.
        const int rate = 8000;
        string path = Path.Combine(m_DataPath, "take.wav");
        Directory.CreateDirectory(m_DataPath);
        using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + 4 * rate);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(rate);
            writer.Write(2 * rate);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(4 * rate);
            for (int i = 0; i < 2 * rate; i++)
            {
                // Samples 4000 to 7999 carry a 440 Hz sine of amplitude 16000, about 0.49 of full
                // scale. That is above the 0.3 threshold the recording tests look for, while every
                // other sample is zero.
                writer.Write((short)(i >= rate / 2 && i < rate ? 16000 * Math.Sin(i * 2 * Math.PI * 440 / rate) : 0));
            }
        }
        return path;
    }
    #endregion

    #region Playing
    // Steps until done holds (false if it does not within the time), noting what the AudioManager plays.
    private bool RunUntil(Func<bool> done, float seconds)
    {
        // The condition is checked before each step and time advances by EngineLoop.FixedStep per
        // step, so a condition that already holds takes no steps at all.
        for (float time = 0; time < seconds && !done(); time += EngineLoop.FixedStep)
        {
            EngineLoop.Step();
            foreach (AudioSource source in AudioManager.Instance.GetComponents<AudioSource>())
            {
                // Only the first hearing of each clip is stored, so IndexOf on m_Heard gives the
                // order in which clips were first played.
                if (source.isPlaying && !m_Heard.Contains(source.clip.name))
                {
                    m_Heard.Add(source.clip.name);
                }
            }
        }
        // Checked once more so that a condition first met on the last step still counts.
        return done();
    }

    private static bool Shows<T>() where T : View
    {
        return CurrentView is T;
    }

    private static void TapInCurrentView(string button)
    {
        Tap(CurrentView.transform.Find(button));
    }

    private static List<SoundsMinigameAnimal> Animals()
    {
        return CurrentView.GetComponentInChildren<SoundsAnimal>().Animals;
    }

    // Once the sound buttons take taps, taps the animal that made the correct sound, or another one.
    private SoundsMinigameAnimal Pick(bool correct)
    {
        List<SoundsMinigameAnimal> animals = Animals();
        // Waits for the first animal's button to take taps, then lets a further 0.6 s pass before
        // tapping.
        Assert.True(RunUntil(() => animals[0].Button.m_IsEnabled, 30));
        RunUntil(() => false, 0.6f);
        // With correct set, this finds the animal whose voice is m_CorrectSFX. Otherwise it finds
        // the first animal with another voice.
        SoundsMinigameAnimal animal = animals.Find(a => (a.AnimalVoiceSFX == m_CorrectSFX) == correct);
        Tap(animal.Button);
        return animal;
    }

    // The Cobra sequence up to the end of the instructions of its sounds minigame.
    private void StartSounds()
    {
        BuildSounds();
        GameplayController.Instance.LoadMinigame("MainScene", "Cobra", true);
        // The second instructions clip marks the point at which the test starts picking.
        Assert.True(RunUntil(() => m_Heard.Contains("EvmevanCC_AnimalSounds_Instructions02"), 30));
    }

    // The sounds minigame with a correct pick for each animal, up to the recording view.
    private void PlaySounds()
    {
        StartSounds();
        // One correct pick for each of the three rounds.
        for (int i = 0; i < 3; i++)
        {
            Pick(true);
        }
        Assert.True(RunUntil(Shows<SoundRecordingView>, 30));
        // Cleared so that the recording tests see only the clips played from the recording view
        // onwards.
        m_Heard.Clear();
    }

    private static void GrantMicrophone()
    {
        // Both the OS-side variable and the game's own budge status are set to granted.
        Environment.SetEnvironmentVariable("MICROPHONE_PERMISSION", "GRANTED");
        Permissions.SetBudgeStatus(Permissions.eMediaType.MIC, Permissions.eStatusType.GRANTED);
    }
    #endregion

    [Theory]
    [InlineData("GRANTED")]
    [InlineData("DENIED")]
    public void MicrophonePermission_PromptThenOsAnswer_TheSoundsMinigameLoadsEitherWay(string osAnswer)
    {
        // The answer the OS prompt gives once the player accepts the game's own prompt.
        Environment.SetEnvironmentVariable("MICROPHONE_PERMISSION_ANSWER", osAnswer);
        BuildDialog<DialogView>("MESSAGE_BOX_POPUP");
        BuildDialog<MicrophonePermissionView>("MICROPHONE_RESTRICTION_POPUP");
        BuildSounds();
        BuildMainMenu(GameEnums.eAnimal.ELEPHANT, GameEnums.eAnimal.COBRA);
        // The purchase comes first because a locked animal does not keep IsDiscovered.
        InAppStore.Instance.SimulatePurchase("UnlockAll");
        AnimalDataManager.Instance.GetAnimalData(GameEnums.eAnimal.COBRA).IsDiscovered = true;
        // The globe's own camera takes the tap on the discovered Cobra's marker; either answer loads the minigame.
        Camera camera = Camera.main;
        camera.enabled = false;
        FlowManager.Instance.OpenView("MAIN_MENU", false);
        RunUntil(() => false, 6f);
        List<string> prompts = LoggedMessages("FlowManager: opened MESSAGE_BOX_POPUP");
        Tap(CurrentView.GetComponentInChildren<AnimalMarkerManager>().GetAnimalMarker(GameEnums.eAnimal.COBRA));
        RunUntil(() => false, 3f);
        camera.enabled = true;
        // Tapping the Cobra marker opens the game's permission prompt instead of the minigame.
        Assert.Equal("MESSAGE_BOX_POPUP", CurrentView.Key);
        // The prompt must have been opened exactly once.
        Assert.Single(prompts);
        Assert.Contains(m_Heard, clip => clip.StartsWith("EvmevanCC_AnimalSounds_MicPermission"));

        TapInCurrentView("YesButton");
        // On a denial the restriction popup follows. Its settings button logs the privacy-settings
        // call, and its Yes button lets the minigame load.
        if (osAnswer == "DENIED")
        {
            RunUntil(() => false, 0.1f);
            Assert.Equal("MICROPHONE_RESTRICTION_POPUP", CurrentView.Key);
            // Telemetry shows the OS denial first, then the game's repeat prompt.
            Assert.Equal(new[] { "Permission_Microphone_Apple Dont Allow", "Permission_Microphone_BudgeRepeat" }, m_Telemetry);
            bool settingsOpened = false;
            Application.logMessageReceived += (message, stackTrace, type) => settingsOpened |= message == "Permissions.GoToPrivacySettings";
            TapInCurrentView("PrivacySettingsButton");
            Assert.True(settingsOpened);
            TapInCurrentView("YesButton");
        }
        else
        {
            Assert.Equal(new[] { "Permission_Microphone_Apple Allow" }, m_Telemetry);
        }

        Assert.True(RunUntil(Shows<SoundsMinigameView>, 1));
        // The stored budge status ends as the OS answer; the enum's name matches the string passed
        // in.
        Assert.Equal(osAnswer, Permissions.GetBudgeStatus(Permissions.eMediaType.MIC).ToString());
    }

    [Fact]
    public void AnimalSounds_WrongPickBuzzes_CorrectPickNextRoundAndReshuffle_AllFoundHandsTheAnimalOn()
    {
        StartSounds();
        Pick(false);
        // A wrong pick plays the buzzer and does not move on to the second round.
        Assert.True(RunUntil(() => m_Heard.Contains(BUZZER), 5));
        Assert.DoesNotContain("EvmevanCC_AnimalSounds_2nd", m_Heard);

        SoundsMinigameAnimal first = Pick(true);
        Assert.True(RunUntil(() => m_Heard.Contains("EvmevanCC_AnimalSounds_2nd"), 10));
        Assert.True(RunUntil(() => Animals()[0].Button.m_IsEnabled, 30));
        // After the correct pick the animals are shuffled again, so the one just tapped no longer
        // holds the correct voice.
        Assert.NotEqual(m_CorrectSFX, first.AnimalVoiceSFX);

        Pick(true);
        Assert.True(RunUntil(() => m_Heard.Contains("EvmevanCC_AnimalSounds_3rd"), 10));
        SoundsMinigameAnimal last = Pick(true);
        Assert.True(RunUntil(Shows<SoundRecordingView>, 30));

        Assert.Contains("EvmevanCC_AnimalSounds_CorrectCobra", m_Heard);
        Assert.Contains("EvmevanCC_AnimalSounds_YourVersion", m_Heard);
        // One wrong tap plus three correct ones make the total of 4 taps.
        Assert.Equal(new[] { "MiniGame_MiniGameType_AnimalName_TotalAnimalTap SoundsMinigame Cobra 4" }, m_Telemetry);
        // The animal tapped last is among the animals of the object that persists into the
        // recording view.
        GameObject persistent = ((CustomGameplayController)GameplayController.Instance).GetPersistentObject<GameObject>("PersistentAnimal");
        Assert.Contains(last, persistent.GetComponent<SoundsAnimal>().Animals);
    }

    [Fact]
    public void Recording_SavesTheTrimmedTakeAsTheAnimalsSound_ThenThePayoff()
    {
        // With permission granted, the take from MICROPHONE_WAV is recorded and saved.
        GrantMicrophone();
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", WriteTake());
        // From the globe, which has read the animals' data (no recording yet).
        FlowManager.Instance.OpenView("MAIN_MENU", false);
        RunUntil(() => false, 0.1f);
        PlaySounds();
        // After the payoff the flow returns to the globe.
        Assert.True(RunUntil(Shows<MainMenuView>, 30));
        RunUntil(() => false, 0.1f);

        // The trimmed take is saved as a file named after the animal under ANIMAL_SOUNDS_PATH.
        Assert.True(File.Exists(Path.Combine(GameConstants.ANIMAL_SOUNDS_PATH, "Cobra")));
        AnimalData cobra = AnimalDataManager.Instance.GetAnimalData(GameEnums.eAnimal.COBRA);
        AudioClip sound = cobra.SoundEffect;
        Assert.True(cobra.IsCompleted);
        Assert.Equal("Cobra", sound.name);
        // The leading 0.5 s of silence is cut and the 1 s after the tone (under the 2 s gap) kept.
        Assert.InRange(sound.length, 1.3f, 1.6f);
        // The first 256 samples must already include the tone, which is about 0.49 of full scale
        // and so above the 0.3 threshold.
        float[] start = new float[256];
        sound.GetData(start, 0);
        Assert.Contains(start, sample => Math.Abs(sample) > 0.3f);
        Assert.Contains("TrimmedClip", m_Heard);
        // A usable take never triggers the ask-again line.
        Assert.DoesNotContain("EvmevanCC_AnimalSounds_MicAgain01", m_Heard);
    }

    [Fact]
    public void Recording_TooQuietTake_AsksAgainTwice_ThenLastLineAndTheAnimalsOwnVoice()
    {
        GrantMicrophone();
        // MICROPHONE_WAV was cleared in the constructor, so these takes carry no file.
        PlaySounds();
        // The animal cycles its colors while the first take and the retry record.
        GenericMicrophone microphone = Get<GenericMicrophone>(CurrentView, "m_Microphone");
        // Two takes, the first one and the one retry: each must start, change the animal's hue
        // within 0.5 s and stop within 5 s.
        for (int take = 0; take < 2; take++)
        {
            Assert.True(RunUntil(() => microphone.IsRecording, 30));
            SoundsMinigameAnimal animal = Get<SoundRecordingAnimal>(CurrentView, "m_SoundRecordingAnimal").Animal;
            float hue = Get<float>(animal, "m_CurrentColorRampHue");
            RunUntil(() => false, 0.5f);
            Assert.NotEqual(hue, Get<float>(animal, "m_CurrentColorRampHue"));
            Assert.True(RunUntil(() => !microphone.IsRecording, 5));
        }
        Assert.True(RunUntil(Shows<MainMenuView>, 60));

        int again1 = m_Heard.IndexOf("EvmevanCC_AnimalSounds_MicAgain01");
        int again2 = m_Heard.IndexOf("EvmevanCC_AnimalSounds_MicAgain02");
        int last = m_Heard.IndexOf("EvmevanCC_AnimalSounds_MicLast");
        // Both ask-again lines come first, then the last line, and only then the animal's own
        // voice (m_CorrectSFX), which serves as the fallback sound.
        Assert.True(0 <= again1 && again1 < again2 && again2 < last && last < m_Heard.IndexOf(m_CorrectSFX.name));
    }

    [Fact]
    public void Microphone_EachRecordingAndPlaybackCallsBack_APausedPlaybackResumesWhereItStopped()
    {
        GenericMicrophone microphone = new GameObject("Microphone").AddComponent<GenericMicrophone>();
        AudioSource source = microphone.GetComponent<AudioSource>();
        // Sets a default clip length of 1 s; each take below is stopped after 0.3 s, well inside
        // it.
        microphone.m_DefaultClipLength = 1;
        int recorded = 0;
        int played = 0;
        microphone.m_OnRecordingComplete = () => recorded++;
        microphone.m_OnPlaybackComplete = () => played++;
        for (int take = 1; take <= 2; take++)
        {
            microphone.Record();
            EngineLoop.Run(0.3f);
            microphone.Stop();
            EngineLoop.Run(0.1f);
            // Each Stop triggers exactly one m_OnRecordingComplete, so the count matches the take
            // number.
            Assert.Equal(take, recorded);
        }

        // The 0.2 s clip from Clip: after 0.1 s of play, 0.1 s is left when it pauses.
        microphone.Clip = Clip("Take");
        microphone.Play();
        EngineLoop.Run(0.1f);
        microphone.Pause();
        EngineLoop.Run(0.5f);
        // A paused playback does not report completion, even after 0.5 s.
        Assert.Equal(0, played);
        microphone.Resume();
        Assert.True(source.isPlaying);
        // Resume continues from about 0.1 s, where Pause stopped it, rather than from the start.
        Assert.InRange(source.time, 0.09f, 0.11f);
        // The 0.2 s of running covers the 0.1 s left, so playback completes once.
        EngineLoop.Run(0.2f);
        Assert.Equal(1, played);

        // A fresh Play starts over; 0.3 s is longer than the 0.2 s clip, so a second completion
        // follows.
        microphone.Play();
        EngineLoop.Run(0.3f);
        Assert.Equal(2, played);
    }

    [Fact]
    public void Microphone_RecordingLongerThanItsLoopingBuffer_KeepsTheLastPartInOrder()
    {
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", WriteTake());
        GenericMicrophone microphone = new GameObject("Microphone").AddComponent<GenericMicrophone>();
        microphone.GetComponent<AudioSource>().loop = true;
        // Records into a 1 s buffer while 1.5 s of the 2 s take goes by, so the buffer wraps
        // around.
        microphone.Record(1);
        EngineLoop.Run(1.5f);
        microphone.Stop();

        // The last second of the take starts with its tone.
        Assert.Equal(1f, microphone.Clip.length);
        float[] start = new float[256];
        microphone.Clip.GetData(start, 0);
        Assert.Contains(start, sample => Math.Abs(sample) > 0.3f);
    }

    [Fact]
    public void Recording_WithoutPermission_IsSkipped_AndTheMinigameCompletes()
    {
        Environment.SetEnvironmentVariable("MICROPHONE_PERMISSION", "DENIED");
        Permissions.SetBudgeStatus(Permissions.eMediaType.MIC, Permissions.eStatusType.DENIED);
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", WriteTake());
        PlaySounds();
        Assert.True(RunUntil(Shows<MainMenuView>, 30));

        // Without permission nothing is recorded, so the sounds folder is never created.
        Assert.False(Directory.Exists(GameConstants.ANIMAL_SOUNDS_PATH));
        // The animal's own voice is still played in place of a recording.
        Assert.Contains(m_CorrectSFX.name, m_Heard);
        Assert.True(AnimalDataManager.Instance.GetAnimalData(GameEnums.eAnimal.COBRA).IsCompleted);
    }
}
