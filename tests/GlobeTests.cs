/*
 * Drives the main-menu globe and checks what the player sees and what gets saved: the launch from
 * GameStart, dragging and idle turning, tilt easing, marker taps and zooms, and the reveal payoff
 * when a sequence ends. Launch and EndSequence build the menu and advance time with Run. Tap sends
 * a press and then a release at a marker's screen point. Context, GlobeTexture and CurrentStateId
 * look the view up again on every read, so they always follow whatever view is current. Painted
 * and Angle turn textures and rotations into numbers the assertions can compare.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The globe jobs of the main menu, from GameStart or the end of a sequence, on a built main menu
/// prefab: launch, spinning and idle guidance, tapping a marker, the reveal payoff.
/// </summary>
public class GlobeTests : GameTest
{
    /// <summary>
    /// Messages collected by LoggedMessages; the ad assertions search it for the exact
    /// "CBWrapper.ShowInterstitial" lines.
    /// </summary>
    private readonly List<string> m_Logs;

    public GlobeTests()
    {
        m_Logs = LoggedMessages();
    }

    private static GlobeAnimalsContext Context
    {
        get { return CurrentView.GetComponentInChildren<GlobeAnimalsContext>(); }
    }

    private static Texture2D GlobeTexture
    {
        get { return CurrentView.GetComponentInChildren<Canvas>().CanvasTexture; }
    }

    private static int Painted(Texture2D texture)
    {
        // Counts pixels with alpha above zero, so a fully transparent texture gives 0, which the
        // tests read as an unpainted globe.
        return texture.GetPixels().Count(pixel => pixel.a > 0);
    }

    private static bool Saved(string key)
    {
        // Passing false as the default makes a key that was never saved read as false.
        return SaveManager.Instance.Load(key, false);
    }

    private static string CurrentStateId
    {
        // Reads the private m_CurrentState field by reflection, so renaming that field breaks
        // every state assertion; if the field is null, reading StateId throws.
        get { return ((State)typeof(Context).GetField("m_CurrentState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Context)).StateId; }
    }

    private static float Angle(Quaternion a, Quaternion b)
    {
        // Absolute dot is used because q and -q are the same rotation, and Min(1) keeps rounding
        // from pushing Acos out of range. Example: identity against a 90° turn gives a dot of
        // about 0.7071, Acos 45°, doubled to 90°.
        return 2f * Mathf.Acos(Mathf.Min(1f, Mathf.Abs(Quaternion.Dot(a, b)))) * Mathf.Rad2Deg;
    }

    private void Launch(float seconds)
    {
        // ELEPHANT comes first here, and the launch tests expect it as the next animal; GameStart
        // is added only after the menu is built.
        BuildMainMenu(GameEnums.eAnimal.ELEPHANT, GameEnums.eAnimal.CROCODILE, GameEnums.eAnimal.WOLF);
        new GameObject("GameStart").AddComponent<GameStart>();
        Run(seconds);
    }

    private void Tap(GameEnums.eAnimal animal)
    {
        // Press and release each get their own 0.01 s run, so they are seen in separate frames.
        Vector3 point = ScreenPoint(CurrentView.GetComponentInChildren<AnimalMarkerManager>().GetAnimalMarker(animal).transform.position);
        Input.SetMouse(point, true);
        Run(0.01f);
        Input.SetMouse(point, false);
        Run(0.01f);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void Launch_TurnsToNextAnimalAndMakesItPlayable_OrOpensTheStorePopupEveryNthLaunch(int launchesBefore)
    {
        // The counter key is registered as encrypted before it is saved. It is then seeded with
        // the launches already made: with 1 the popup is due on this launch, with 0 it is not.
        SaveManager.Instance.AddEncryptedKey("StorePopupLaunchFrequency");
        SaveManager.Instance.Save("StorePopupLaunchFrequency", launchesBefore);
        Launch(0.1f);

        if (launchesBefore == 1)
        {
            // When the popup opens, no launch interstitial is asked for and the counter goes back
            // to 0.
            Assert.Equal("STORE_POPUP", CurrentView.Key);
            Assert.DoesNotContain("CBWrapper.ShowInterstitial Launch", m_Logs);
            Assert.Equal(0, SaveManager.Instance.Load("StorePopupLaunchFrequency", -1));
            return;
        }
        Assert.Contains("CBWrapper.ShowInterstitial Launch", m_Logs);
        Assert.Equal(new[] { "EvmevanCC_Narrative02", "EvmevanCC_Narrative04", "EvmevanCC_Narrative06" },
            VOController.Instance.QueuedVOs.Select(vo => vo.m_VOPath));
        Assert.Equal(GameEnums.eAnimal.ELEPHANT, Context.NextAnimal);
        // Kept as one reference so that the later Painted call checks the same texture that was
        // blank here.
        Texture2D globe = GlobeTexture;
        Assert.Equal(0, Painted(globe));
        // After 6 s the first line has played and the globe is within 1° of the -10° tilt. It is
        // painted, the discovery is saved, the animal is playable and the drawing file is written.
        Run(6f);
        Assert.Equal("EvmevanCC_Narrative01", m_Played[0]);
        Assert.True(Angle(Quaternion.Euler(-10, 0, 0), Context.Globe.Rotation) < 1f);
        Assert.True(Painted(globe) > 0);
        Assert.True(Saved("DISCOVERED_Elephant"));
        Assert.True(Context.IsNextAnimalPlayable);
        Assert.True(File.Exists(Path.Combine(m_DataPath, "GlobeDrawing", "GlobeDrawing")));
    }

    [Fact]
    public void Spinning_DragTurnsTheGlobeThenIdleTurnsToTheNextAnimalAndSaysItOnce()
    {
        Launch(6f);
        Assert.Equal("IDLE_STATE", CurrentStateId);
        Quaternion before = Context.Globe.Rotation;
        // Each sample is followed by a 0.02 s run. The press alone switches to USER_INPUT_STATE,
        // and the release returns to IDLE_STATE with the spin speed still non-zero.
        Input.SetMouse(new Vector3(800, 300), true);
        Run(0.02f);
        Assert.Equal("USER_INPUT_STATE", CurrentStateId);
        Input.SetMouse(new Vector3(860, 320), true);
        Run(0.02f);
        Input.SetMouse(new Vector3(920, 340), false);
        Run(0.02f);
        Assert.Equal("IDLE_STATE", CurrentStateId);
        Assert.NotEqual(Vector2.zero, Context.Globe.CurrentSpeed);
        Run(1f);
        Assert.True(Angle(before, Context.Globe.Rotation) > 10f);

        // Clearing first means the single check below counts only the lines from the 30 s idle:
        // the next-animal line exactly once, with the globe back at its -10° tilt.
        m_Played.Clear();
        Run(30f);
        Assert.Single(m_Played, "EvmevanCC_Next_Elephant");
        Assert.True(Angle(Quaternion.Euler(-10, 0, 0), Context.Globe.Rotation) < 1f);
    }

    [Fact]
    public void GlobeTurns_ATiltPastHalfTheRangeEasesBack_AndAFullTurnStartedAsOneEndsEndsToo()
    {
        Launch(6f);
        GlobeController globe = Context.Globe;
        // 70 degrees onto the -10 of the turn to the animal: 15 past the 45 of half the range.
        globe.RotateBy(new Vector2(0, 70));
        // No frame runs between RotateBy and this read, so the check sees the rotation that
        // RotateBy itself leaves.
        Assert.InRange(Angle(Quaternion.Euler(45, 0, 0), globe.Rotation), 10f, 15f);

        int ended = 0;
        // The second turn starts from inside the first turn's end callback. The 1.5 s run covers
        // both 0.5 s turns, and a count of 1 shows that the nested turn also ends.
        globe.DoFullRotation(0.5f, () => globe.DoFullRotation(0.5f, () => ended++));
        Run(1.5f);
        Assert.Equal(1, ended);
    }

    [Fact]
    public void FreePackCompleted_IdleHintsTheFirstAnimalNotTheLockedNext_AndKeepsTurningSoUnlockAllTurnsToIt()
    {
        // With these five animals completed and PANDA on the menu, PANDA becomes the next animal
        // but stays locked.
        foreach (GameEnums.eAnimal animal in new[] { GameEnums.eAnimal.ELEPHANT, GameEnums.eAnimal.CROCODILE, GameEnums.eAnimal.FROG, GameEnums.eAnimal.FOX, GameEnums.eAnimal.TIGER })
        {
            AnimalDataManager.Instance.GetAnimalData(animal).IsDiscovered = true;
            AnimalDataManager.Instance.GetAnimalData(animal).IsCompleted = true;
        }
        ImageManager.SaveTextureToDisk(GameConstants.ANIMAL_IMAGES_PATH, "Elephant", new Texture2D(8, 8));
        BuildMainMenu(GameEnums.eAnimal.ELEPHANT, GameEnums.eAnimal.CROCODILE, GameEnums.eAnimal.PANDA);
        new GameObject("GameStart").AddComponent<GameStart>();
        Run(6f);

        Assert.Equal("IDLE_STATE", CurrentStateId);
        Assert.Equal(GameEnums.eAnimal.PANDA, Context.NextAnimal);
        Assert.True(Context.IsNextAnimalLocked);
        // Get reads the private m_IsPulsing flag: the hint pulses on the first animal, not on the
        // locked PANDA.
        Assert.True(Get<bool>(Context.Globe.GetBillboard(GameEnums.eAnimal.ELEPHANT).Hint, "m_IsPulsing"));
        Assert.False(Get<bool>(Context.Globe.GetBillboard(GameEnums.eAnimal.PANDA).Hint, "m_IsPulsing"));
        // The completed marker shows the drawing in place of its sprite, and stays tappable.
        AnimalMarker elephant = CurrentView.GetComponentInChildren<AnimalMarkerManager>().GetAnimalMarker(GameEnums.eAnimal.ELEPHANT);
        Assert.NotEqual(Vector3.zero, elephant.GetComponent<BoxCollider>().size);

        // The hint turns go on after the next-animal line, so the one unlocked by a purchase is turned to.
        Run(30f);
        Assert.Contains("EvmevanCC_Next_Elephant", m_Played);
        // After the purchase, 10 s lets the globe settle within 1° of the -10° tilt composed with
        // a -80° yaw, and gives the elephant's UserTexture a non-zero scale.
        InAppStore.Instance.SimulatePurchase("UnlockAll");
        Run(10f);
        Assert.True(Angle(Quaternion.Euler(-10, 0, 0) * Quaternion.Euler(0, -80, 0), Context.Globe.Rotation) < 1f);
        Assert.NotEqual(Vector3.zero, elephant.transform.Find("UserTexture").localScale);
    }

    [Fact]
    public void TappingADiscoveredMarker_SaysItsNameZoomsInAndLoadsItsSequence()
    {
        Launch(6f);
        // A clip is registered at the elephant's main-menu SFX path, so the "Elephant" sound that
        // m_Played records last can play.
        Resources.Add("Audio/SFX/MainMenu/Elephant", AudioClip.Create("Elephant", 44100, 1, 44100, false));
        m_Played.Clear();
        Tap(GameEnums.eAnimal.ELEPHANT);
        // The tap plays the name line and nothing else, zooms in and stops touch handling.
        Assert.Equal("EvmevanCC_Name_Elephant", m_Played.Single());
        Assert.Equal(GlobeCameraManager.eZoomLevel.ZOOMED_IN, GlobeCameraManager.Instance.CurrentZoomLevel);
        Assert.False(TouchManager.Instance.IsHandlingTouches);
        Camera globeCamera = GlobeCameraManager.Instance.GlobeCamera;
        // The view opened stays unloaded: the coloring scene is not built here.
        while (CurrentView.Key == "MAIN_MENU" && Time.time < 60f)
        {
            // Steps 0.01 s at a time until the view leaves MAIN_MENU. The 60 s cap on Time.time
            // ends the wait if it never does, and the assertions below then fail.
            Run(0.01f);
        }
        Assert.Equal(10f, globeCamera.fieldOfView);
        Assert.Equal("Elephant", m_Played.Last());
        Assert.Equal("ColoringMinigameView", CurrentView.Key);
        Assert.Equal(GameEnums.eAnimal.ELEPHANT, GameplayController.Instance.CurrentMinigameData.AnimalType);
    }

    [Fact]
    public void AnimatedZoom_ReportsFinishedOnceAtItsEnd_AndEndsAsTheImmediateZoom()
    {
        Launch(6f);
        GlobeCameraManager cameras = GlobeCameraManager.Instance;
        int finished = 0;
        // m_OnZoomFinished is static, so the handler is removed before the last assertions; a
        // failing assertion then cannot leave it attached for later tests.
        GlobeCameraManager.OnZoomFinished onFinished = () => finished++;
        GlobeCameraManager.m_OnZoomFinished += onFinished;

        // Zoomed out and the final payoff have the same field of view.
        cameras.ChangeCameraZoomLevel(GlobeCameraManager.eZoomLevel.FINAL_PAYOFF);
        // The zoom has not reported at 0.5 s, and by 1.5 s it has reported exactly once.
        Run(0.5f);
        Assert.Equal(0, finished);
        Run(1f);
        Assert.Equal(1, finished);

        cameras.ChangeCameraZoomLevel(GlobeCameraManager.eZoomLevel.ZOOMED_IN);
        Run(1.5f);
        GlobeCameraManager.m_OnZoomFinished -= onFinished;
        Assert.Equal(2, finished);
        // The animated zoom must end within 1° of the 284° pitch of the immediate ZOOMED_IN view.
        Assert.True(Angle(Quaternion.Euler(284, 0, 0), cameras.GlobeCamera.transform.rotation) < 1f);
    }

    [Fact]
    public void TappingALockedMarker_OpensTheInfoMenuAndLoadsNothing()
    {
        Launch(6f);
        // All markers are made discovered, so WOLF is a visible but locked marker. 2 s after the
        // tap, the locked info menu is open, nothing has played and no minigame data was set.
        CurrentView.GetComponentInChildren<AnimalMarkerManager>().SetAllAnimalsDiscovered(true);
        m_Played.Clear();
        Tap(GameEnums.eAnimal.WOLF);
        Run(2f);
        Assert.Equal("INFO_MENU_LOCKED", CurrentView.Key);
        Assert.Empty(m_Played);
        Assert.Null(GameplayController.Instance.CurrentMinigameData);
    }

    /// <summary>
    /// Back on the globe as GameplayController ends a sequence: the animal saved completed and
    /// the main menu opened with it.
    /// </summary>
    private void EndSequence(GameEnums.eAnimal animal)
    {
        // The completed flag is set before the view opens with the completed-animal parameter.
        BuildMainMenu(GameEnums.eAnimal.ELEPHANT, GameEnums.eAnimal.CROCODILE);
        AnimalDataManager.Instance.GetAnimalData(animal).IsCompleted = true;
        FlowManager.Instance.OpenView("MAIN_MENU", false, new Dictionary<string, object> { { MainMenuView.PARAMETER_COMPLETED_ANIMAL, animal } });
        Run(0.1f);
    }

    [Theory]
    [InlineData(4, true)]
    [InlineData(0, true)]
    [InlineData(0, false)]
    public void RevealPayoff_BurstsPaintsThePathAndSaves_ThenStorePopupEveryNthOrAdOrRateThisApp(int completedBefore, bool storePopupDue)
    {
        // completedBefore seeds the minigame counter and storePopupDue seeds the encrypted popup
        // flag.
        SaveManager.Instance.Save("MiniGameCompleted", completedBefore);
        SaveManager.Instance.AddEncryptedKey("NeedToShowStorePopup");
        SaveManager.Instance.Save("NeedToShowStorePopup", storePopupDue);
        AnimalDataManager.Instance.GetAnimalData(GameEnums.eAnimal.ELEPHANT).IsDiscovered = true;
        ImageManager.SaveTextureToDisk(GameConstants.ANIMAL_IMAGES_PATH, "Elephant", new Texture2D(8, 8));
        EndSequence(GameEnums.eAnimal.ELEPHANT);
        AnimalMarker marker = Context.CurrentAnimalMarker;
        Texture2D globe = GlobeTexture;
        Run(1.5f);

        Assert.True(marker.Particles.GetComponent<ParticleSystem>().isPlaying);
        // After 1.5 s the burst is playing and exactly these five sounds have played in this
        // order. The drum roll loop has stopped, the drawing shows in place of the sprite, and the
        // globe is still blank.
        Assert.Equal(new[] { "DrumRoll", "JINGLE_NewColoredAnimal", "EVMEVANCC_MM_ColoredAnimal", "Elephant", "Explosion" }, m_Played);
        Assert.False(AudioManager.Instance.IsLoopingSFXPlaying("DrumRoll"));
        Assert.True(marker.transform.Find("UserTexture").GetComponent<Renderer>().enabled);
        Assert.False(marker.Sprite.GetComponent<Renderer>().enabled);
        Assert.Equal(0, Painted(globe));

        Run(10f);
        Assert.Contains("EvmevanCC_Hint_GloveRevealColors", m_Played);
        Assert.True(Painted(globe) > 0);
        // The globe texture saved to disk must hold as many painted pixels as the live one.
        Assert.True(Saved("DRAW_PATH_COMPLETED_Elephant"));
        Texture2D saved = ImageManager.LoadTextureFromDisk(GameConstants.GLOBE_DRAWING_TEXTURE_PATH, GameConstants.GLOBE_DRAWING_TEXTURE_NAME);
        Assert.Equal(Painted(globe), Painted(saved));

        // The ad is asked for only when no store popup is due. Cases: (4, true) opens STORE_POPUP;
        // (0, true) asks no ad, so RATE_THIS_APP_POPUP opens; (0, false) asks the ad and stays on
        // MAIN_MENU if the display rules show it, otherwise the rate popup opens.
        bool adAsked = m_Logs.Contains("CBWrapper.ShowInterstitial MainMenu");
        Assert.Equal(!storePopupDue, adAsked);
        bool adShown = adAsked && CBWrapper.DefaultInterstitialDisplayRules("MainMenu");
        string expected = completedBefore == 4 ? "STORE_POPUP" : adShown ? "MAIN_MENU" : "RATE_THIS_APP_POPUP";
        Assert.Equal(expected, CurrentView.Key);
        // The counter wraps at 5: 4 becomes 0 and 0 becomes 1.
        Assert.Equal((completedBefore + 1) % 5, SaveManager.Instance.Load("MiniGameCompleted", -1));

        // Once the popup is gone, the globe turns to the next animal, circles it and makes it playable, then idles.
        int painted = Painted(globe);
        // Any popup is dismissed with CANCEL. With no popup, the globe may have painted nothing
        // new, which the last assertion allows.
        if (expected != "MAIN_MENU")
        {
            FlowManager.Instance.TriggerAction("CANCEL");
        }
        Run(0.5f);
        Assert.Equal("IDLE_STATE", CurrentStateId);
        Assert.True(Angle(Quaternion.Euler(-10, 0, 0) * Quaternion.Euler(0, -40, 0), Context.Globe.Rotation) < 1f);
        Assert.True(Context.IsNextAnimalPlayable);
        Assert.True(expected == "MAIN_MENU" || Painted(globe) > painted);
    }

    [Fact]
    public void MarkerParticles_PlayedAgain_CallBackOnlyThatPlay()
    {
        AnimalMarkerParticleSystem particles = new GameObject("Particles").AddComponent<AnimalMarkerParticleSystem>();
        int first = 0;
        int second = 0;
        // Each play gets its own callback and 6 s to finish. Counts of 1 and 1 show that the
        // second play neither fires the first callback again nor skips its own.
        particles.Play(() => first++);
        EngineLoop.Run(6f);
        particles.Play(() => second++);
        EngineLoop.Run(6f);
        Assert.Equal(1, first);
        Assert.Equal(1, second);
    }

    [Theory]
    [InlineData("OK")]
    [InlineData("CANCEL")]
    public void RevealPayoff_OfTheLastAnimal_FinalPayoffTurnsTheGlobeAndAsksToReset_OkClearsTheProgress(string answer)
    {
        // UnlockAll, plus every animal in AnimalAppearsMainMenuSFX completed, makes this reveal
        // the last one, so the camera goes to FINAL_PAYOFF at a z of -2750.
        InAppStore.Instance.SimulatePurchase("UnlockAll");
        foreach (GameEnums.eAnimal animal in GameConstants.AnimalAppearsMainMenuSFX.Keys)
        {
            AnimalDataManager.Instance.GetAnimalData(animal).IsCompleted = true;
        }
        ImageManager.SaveTextureToDisk(GameConstants.ANIMAL_IMAGES_PATH, "Elephant", new Texture2D(8, 8));
        EndSequence(GameEnums.eAnimal.ELEPHANT);
        Run(10f);
        Assert.Equal(GlobeCameraManager.eZoomLevel.FINAL_PAYOFF, GlobeCameraManager.Instance.CurrentZoomLevel);
        Assert.Equal(-2750f, GlobeCameraManager.Instance.GlobeCamera.transform.position.z);
        // A rate-this-app popup may open on the way; it is cancelled before the wait for the reset
        // popup.
        if (CurrentView.Key == "RATE_THIS_APP_POPUP")
        {
            FlowManager.Instance.TriggerAction("CANCEL");
        }

        Run(6f);
        Assert.Equal("PAYOFF_RESET_POPUP", CurrentView.Key);
        Assert.True(Saved("SeenFinalPayoff"));
        m_Played.Clear();
        // The answer's effects are checked with no frame run after it. OK has already cleared the
        // completed flags, SeenFinalPayoff and both image files; CANCEL keeps them.
        FlowManager.Instance.TriggerAction(answer);
        bool reset = answer == "OK";
        Assert.Equal(!reset, AnimalDataManager.Instance.GetAnimalData(GameEnums.eAnimal.CROCODILE).IsCompleted);
        Assert.Equal(!reset, Saved("SeenFinalPayoff"));
        Assert.Equal(!reset, File.Exists(Path.Combine(GameConstants.ANIMAL_IMAGES_PATH, "Elephant")));
        Assert.Equal(!reset, File.Exists(Path.Combine(GameConstants.GLOBE_DRAWING_TEXTURE_PATH, GameConstants.GLOBE_DRAWING_TEXTURE_NAME)));

        Run(1f);
        Assert.Equal("MAIN_MENU", CurrentView.Key);
        // One second later the menu is back. A reset starts from LAUNCH_INITIAL_STATE with the
        // first narrative line; a kept game idles and plays the replay line first.
        Assert.Equal(reset ? "LAUNCH_INITIAL_STATE" : "IDLE_STATE", CurrentStateId);
        Assert.Equal(reset ? "EvmevanCC_Narrative01" : "EvmevanCC_Replay", m_Played.First());
    }
}
