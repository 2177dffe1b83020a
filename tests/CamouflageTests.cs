/*
 * Drives the fox's two camouflage minigames end to end. Each test builds the prefabs by the paths
 * the game loads them from, lets GameplayController load the minigame, then feeds presses, taps
 * and engine time before checking the views, the tint, the telemetry, the tray and the saved
 * animal data. BuildWheelScene has to run before any load, because LoadMinigame opens the colour
 * wheel first. The search tests call BuildSearchScene and then OpenSearch, which builds the wheel
 * too and moves on with LoadNextMinigame. Time only moves through Frames, EngineLoop.Step and
 * EngineLoop.Run, so every timing check is counted in those steps and seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The camouflage sequence of the fox, from its real entry: the colour wheel (CamouflageSelectionView),
/// then the magnifying-glass search (CamouflageMinigameView). Only what the view prefabs, the scene
/// setups and the animal prefabs hold is built; world units are pixels, as in the game.
/// </summary>
public class CamouflageTests : GameTest
{
    private static readonly string[] RAMPS = { "SpringRamp", "SummerRamp", "AutumnRamp", "WinterRamp" };

    /// <summary>
    /// Captured from the constructor onward, so messages logged while the minigames load are among
    /// those that Logged searches.
    /// </summary>
    private readonly List<string> m_Logs;

    public CamouflageTests()
    {
        m_Logs = LoggedMessages();
        MainCamera(384);
        // Created before any scene is built; the wheel test expects the fox's material to use
        // GameConstants.COLOR_RAMP_SHADER and reads the chosen ramp back through the _RampTex
        // property.
        Shader.Create("Custom/ColorRamp", "_RampTex");
    }

    /// <summary>
    /// Reuses a BoxCollider already on the object, so a second call resizes it instead of adding
    /// another. The box is size by size pixels and one deep; for example, 80 gives a fox a hit area
    /// reaching 40 pixels from its centre.
    /// </summary>
    private static BoxCollider Box(Component owner, float size)
    {
        BoxCollider box = owner.gameObject.GetComponent<BoxCollider>() ?? owner.gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(size, size, 1);
        return box;
    }

    /// <summary>An animal prefab: its type and a one-second payoff animation.</summary>
    private static T Animal<T>(GameObject prefab) where T : MinigameAnimal
    {
        // The one-second Payoff clip is also made the default clip, so a plain Play on this
        // Animation runs it.
        T animal = prefab.AddComponent<T>();
        Animation animation = prefab.AddComponent<Animation>();
        animation.AddClip(new AnimationClip { name = "Payoff", length = 1f }, "Payoff");
        animation.clip = animation.GetClip("Payoff");
        Set(animal, "m_Type", GameEnums.eAnimal.FOX);
        Set(animal, "m_Animation", animation);
        return animal;
    }

    /// <summary>
    /// True when any captured message contains the text as a substring, so a test can match just
    /// the start of a longer telemetry or error line.
    /// </summary>
    private bool Logged(string text)
    {
        return m_Logs.Exists(message => message.Contains(text));
    }

    private Renderer BuildWheelScene()
    {
        GameObject view = Prefab("Prefabs/Views/CamouflageSelectionView");
        CamouflageSelectionView selection = view.AddComponent<CamouflageSelectionView>();
        Set(selection, "m_WheelPanel", Add<UIPanel>(view, "WheelPanel"));
        UIButton check = Add<UIButton>(view, "CheckButton");
        // 100 pixels gives Tap a hit area on the check button; the wheel's box below is 300
        // pixels, reaching 150 from its centre, which covers the 120-pixel drag radius used by the
        // wheel test.
        Box(check, 100);
        check.gameObject.AddComponent<PulseHint>();
        Set(selection, "m_CheckButton", check);
        RotatingHint hint = Add<RotatingHint>(view, "RotatingHint");
        Set(hint, "m_HintVisuals", Child(hint.gameObject, "Visuals"));
        Set(hint, "m_RotationAnimation", hint.gameObject.AddComponent<Animation>());
        Set(selection, "m_RotatingHint", hint);

        CamouflageSelectionSceneSetup setup = Prefab("Minigames/SceneSetups/CamouflageSelectionSceneSetup").AddComponent<CamouflageSelectionSceneSetup>();
        setup.AnimalAnchor = Child(setup.gameObject, "AnimalAnchor", 0, 150).transform;
        setup.WheelAnchor = Child(setup.gameObject, "WheelAnchor", 0, -150).transform;
        setup.CheckmarkAnchor = Child(setup.gameObject, "CheckmarkAnchor", 400, -300).transform;

        WheelBackground background = Prefab("Minigames/CamouflageSelection/Backgrounds/Fox").AddComponent<WheelBackground>();
        Set(background, "m_CamouflageType", GameEnums.eCamouflageType.Fur);
        // Four ramps in season order; the wheel test maps the snapped angle onto this order, one
        // quarter turn per ramp.
        Set(background, "m_ColorRamps", System.Array.ConvertAll(RAMPS, name => new Texture2D(4, 1) { name = name }));

        Box(Prefab("Minigames/CamouflageSelection/CircularWheel").AddComponent<CircularWheel>(), 300);

        CamouflageSelectionAnimal fox = Animal<CamouflageSelectionAnimal>(Prefab("Minigames/CamouflageSelection/Animals/Fox"));
        Renderer body = Add<Renderer>(fox.gameObject, "Body");
        body.transform.localScale = new Vector3(200, 100, 1);
        // Only the renderers listed here take the chosen ramp; the wheel test checks this body's
        // material.
        Set(fox, "m_RenderersToTint", new[] { body });
        Set(fox, "m_DefaultColorRamp", new Texture2D(4, 1) { name = "DefaultRamp" });

        PictureTaker pictureTaker = Prefab("Prefabs/PictureTaker").AddComponent<PictureTaker>();
        Set(pictureTaker, "m_RenderCamera", Add<Camera>(pictureTaker.gameObject, "RenderCamera"));
        // Given a camera and a result renderer because tapping the check is expected to leave a
        // UserTexture on the fox's data.
        Set(pictureTaker, "m_ResultRenderer", Add<Renderer>(pictureTaker.gameObject, "Result"));
        return body;
    }

    [Fact]
    public void ColourWheel_DragSpinsSnapsAndTints_CheckTakesThePictureAndSendsTheSeason()
    {
        BuildWheelScene();
        GameplayController.Instance.LoadMinigame("MainScene", "Fox", true);
        Frames(2);
        CamouflageSelectionView view = Assert.IsType<CamouflageSelectionView>(CurrentView);
        // The panel slides in and the wheel turns itself once; then the intro line.
        EngineLoop.Run(5f);

        Transform wheel = view.GetComponentInChildren<CircularWheel>().transform;
        Transform background = view.GetComponentInChildren<WheelBackground>().transform;
        Renderer body = view.GetComponentInChildren<CamouflageSelectionAnimal>().GetComponentInChildren<Renderer>();
        Transform check = view.GetComponentInChildren<UIButton>().transform;
        Vector3 checkScale = check.localScale;
        // The rest angle after the wheel's own turn, kept to show that the drag moved the wheel to
        // a different rest angle.
        float autoScrolled = background.localEulerAngles.z;

        // A clockwise drag along the rim, then the wheel coasts and snaps.
        for (int angle = 90; angle >= -30; angle -= 20)
        {
            float radians = angle * Mathf.Deg2Rad;
            // Seven held presses at 90, 70, ..., -30 degrees on a 120-pixel circle around the
            // wheel centre. The angle falls, so the drag runs clockwise, and the release at -90
            // degrees continues the same arc.
            Press(wheel.position + new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0) * 120, true);
        }
        Press(wheel.position + new Vector3(0, -120, 0), false);
        // Six seconds for the coast and the snap to finish before the angle is read.
        EngineLoop.Run(6f);
        // Once snapped, the wheel rests: no snap keeps starting.
        Assert.Empty(background.GetComponents<InterpolationAnimation>());

        float z = background.localEulerAngles.z;
        // The snap rests in the middle of a quarter turn, and it must differ from where the wheel
        // rested after turning on its own.
        Assert.Equal(45f, Mathf.Repeat(z, 90f), 1);
        Assert.NotEqual(autoScrolled, z, 1);
        // For example, z = 135 gives Repeat(135, 90) = 45, and 135 / 90 truncates to index 1,
        // SummerRamp, which must then be the ramp texture on the body's material.
        string ramp = RAMPS[(int)(z / 90f)];
        Assert.Same(GameConstants.COLOR_RAMP_SHADER, body.material.shader);
        Assert.Equal(ramp, body.material.GetTexture("_RampTex").name);

        float biggest = 0;
        // Sixty steps are watched for the largest x scale; the pulse must grow the button past 110
        // percent of the scale it had before the drag.
        for (int i = 0; i < 60; i++)
        {
            EngineLoop.Step();
            biggest = Mathf.Max(biggest, check.localScale.x);
        }
        Assert.True(biggest > checkScale.x * 1.1f, "the check button pulses");

        Tap(check);
        // The season in the telemetry line is the ramp name without "Ramp", so SummerRamp is
        // reported as Summer.
        Assert.True(Logged("Telemetry MiniGame_MiniGameType_AnimalName_SeasonUsed CamouflageSelection Fox " + ramp.Replace("Ramp", "")));
        // Three seconds for the picture and the hand-over to the search view.
        EngineLoop.Run(3f);
        Assert.NotNull(AnimalDataManager.Instance.GetAnimalData(GameEnums.eAnimal.FOX).UserTexture);
        Assert.IsType<CamouflageMinigameView>(CurrentView);
    }

    /// <summary>The search view with a tray holding layouts for 1 to 'layouts' items, and six foxes hidden.</summary>
    private void BuildSearchScene(int layouts)
    {
        GameObject view = Prefab("Prefabs/Views/CamouflageMinigameView");
        CamouflageMinigameView search = view.AddComponent<CamouflageMinigameView>();
        Set(search, "m_PlayFoundCountVO", true);

        MagnifyingGlass glass = Add<MagnifyingGlass>(view, "MagnifyingGlass");
        Set(glass, "m_RenderCamera", Add<Camera>(glass.gameObject, "RenderCamera"));
        Set(glass, "m_TextureContainer", Child(glass.gameObject, "TextureContainer").transform);
        Set(glass, "m_HandleAnchor", Child(glass.gameObject, "HandleAnchor").transform);
        Set(glass, "m_ViewportSize", 200f);
        Set(glass, "m_MagnifiedScale", 1f);
        // The find test sees no find after 0.5 s of holding and a find by 1.2 s, which brackets
        // this one-second delay.
        Set(glass, "m_MagnifyingDelay", 1f);
        Set(glass, "m_AutoSnapTime", 0.2f);
        Set(search, "m_MagnifyingGlass", glass);

        SearchCountTray tray = Add<SearchCountTray>(view, "Tray");
        SearchAndCountTrayConfigurationsContainer configs = tray.gameObject.AddComponent<SearchAndCountTrayConfigurationsContainer>();
        List<SearchAndCountTrayConfiguration> layoutList = new List<SearchAndCountTrayConfiguration>();
        // Layout n holds n slots 60 pixels apart, each with inactive sparkles and an inactive
        // check mark. A layout must exist for the number of foxes to be found, as the last test
        // shows with only four.
        for (int count = 1; count <= layouts; count++)
        {
            SearchAndCountTrayConfiguration layout = Add<SearchAndCountTrayConfiguration>(tray.gameObject, "Layout" + count);
            List<SearchAndCountTrayConfiguration.sItems> slots = new List<SearchAndCountTrayConfiguration.sItems>();
            for (int i = 0; i < count; i++)
            {
                SearchAndCountTrayConfiguration.sItems slot;
                slot.m_Item = Add<BudgeSprite>(layout.gameObject, "Slot" + i, i * 60, 0);
                Child(slot.m_Item.gameObject, "Sparkles").AddComponent<ParticleSystem>().gameObject.SetActive(false);
                slot.m_CheckMark = Add<BudgeSprite>(slot.m_Item.gameObject, "CheckMark");
                slot.m_CheckMark.gameObject.SetActive(false);
                slots.Add(slot);
            }
            Set(layout, "m_Items", slots);
            Set(layout, "m_ItemScaleMidPoint", 0.5f);
            Set(layout, "m_ItemTransitionTime", 0.4f);
            Set(layout, "m_ItemTransitionMidpointRatio", 0.5f);
            layoutList.Add(layout);
        }
        Set(configs, "m_Configurations", layoutList);
        Set(tray, "m_Configs", configs);
        Set(search, "m_Tray", tray);

        SearchCountHint hint = Add<SearchCountHint>(view, "Hint");
        Box(hint, 150);
        Set(hint, "m_TextureContainer", Child(hint.gameObject, "TextureContainer"));
        Set(hint, "m_SpriteContainer", Child(hint.gameObject, "SpriteContainer").transform);
        Set(hint, "m_RenderTexture", Child(hint.gameObject, "RenderTexture").transform);
        Set(search, "m_Hint", hint);

        CamouflageMinigameSceneSetup setup = Prefab("Minigames/SceneSetups/CamouflageMinigameSceneSetup").AddComponent<CamouflageMinigameSceneSetup>();
        setup.TrayAnchor = Child(setup.gameObject, "TrayAnchor", -150, 330).transform;
        setup.MagnifyingGlassAnchor = Child(setup.gameObject, "MagnifyingGlassAnchor", 400, -300).transform;

        MinigameAnimal foxes = Animal<MinigameAnimal>(Prefab("Minigames/Camouflage/Items/Fox"));
        for (int i = 0; i < 6; i++)
        {
            // Six foxes: i = 0 to 3 sit at x = -300, -100, 100 and 300 on y = 200, and i = 4 and 5
            // at x = -300 and -100 on y = -100.
            CamouflageMinigameItem fox = Add<CamouflageMinigameItem>(foxes.gameObject, "Fox" + i, -300 + (i % 4) * 200, i < 4 ? 200 : -100);
            Box(fox, 80);
            fox.ItemID = "Fox";
            Set(fox, "m_AnimalSprite", fox.gameObject.AddComponent<Renderer>());
        }
    }

    /// <summary>Opens the search as the wheel hands over to it.</summary>
    private CamouflageMinigameView OpenSearch()
    {
        BuildWheelScene();
        GameplayController.Instance.LoadMinigame("MainScene", "Fox", true);
        Frames(2);
        // Moves on from the wheel without tapping the check; BuildSearchScene must already have
        // registered the search prefabs.
        GameplayController.Instance.LoadNextMinigame();
        Frames(2);
        return Assert.IsType<CamouflageMinigameView>(CurrentView);
    }

    /// <summary>The glass is grabbed away from the foxes, dragged onto the point and held there.</summary>
    private static void GrabGlassOnto(Vector3 target)
    {
        // Every press is held, so the glass is never released here. The start at the origin is at
        // least 60 pixels from every fox box built above, and the last 5-pixel step stays inside
        // the target's 80-pixel box.
        Press(Vector3.zero, true);
        Press(target * 0.5f, true);
        Press(target, true);
        Press(target + new Vector3(5, 0, 0), true);
    }

    [Fact]
    public void Search_GlassHeldOverAFoxAndTapsFindTheData5_TrayChecksAndCountLine_ThenComplete()
    {
        BuildSearchScene(5);
        CamouflageMinigameView view = OpenSearch();
        EngineLoop.Run(1f);
        List<CamouflageMinigameItem> foxes = new List<CamouflageMinigameItem>(view.GetComponentsInChildren<CamouflageMinigameItem>());
        // Five of the six foxes are spawned, so the tray has to pick Layout5 out of the five
        // built.
        Assert.Equal(5, foxes.Count);
        SearchAndCountTrayConfiguration layout = view.GetComponentInChildren<SearchAndCountTrayConfiguration>();
        Assert.Equal("Layout5", layout.name);

        Vector3 target = foxes[0].transform.position;
        GrabGlassOnto(target);
        // After 0.5 s of holding the fox is not yet found, and after 1.2 s in all it is,
        // consistent with the one-second magnifying delay.
        EngineLoop.Run(0.5f);
        Assert.False(foxes[0].IsFound);
        EngineLoop.Run(0.7f);
        Assert.True(foxes[0].IsFound);
        Press(target, false);
        // With m_PlayFoundCountVO set, the first find plays the count voice line for one.
        Assert.True(Playing("EvmevanCC_Camouflage_Number1"));
        EngineLoop.Run(1f);
        // After one find only the first slot shows its check mark; the second is still unchecked.
        Assert.True(layout.Items[0].m_CheckMark.gameObject.activeSelf);
        Assert.False(layout.Items[1].m_CheckMark.gameObject.activeSelf);

        // The other four are tapped.
        for (int i = 1; i < 5; i++)
        {
            // The other foxes are found by tapping, one second apart so each tray transition can
            // finish.
            Tap(foxes[i]);
            EngineLoop.Run(1f);
        }
        Assert.Equal(5, view.NbItemsFound);
        Assert.True(layout.Items[4].m_CheckMark.gameObject.activeSelf);
        // Three more seconds for completion to be stored on the fox's data and for the main menu
        // to open.
        EngineLoop.Run(3f);
        Assert.True(AnimalDataManager.Instance.GetAnimalData(GameEnums.eAnimal.FOX).IsCompleted);
        Assert.IsType<MainMenuView>(CurrentView);
    }

    [Fact]
    public void Search_GlassFindsAFoxDeactivatedAndActivatedAgain_AndPassesOverADestroyedOne()
    {
        BuildSearchScene(5);
        CamouflageMinigameView view = OpenSearch();
        EngineLoop.Run(1f);
        CamouflageMinigameItem[] foxes = view.GetComponentsInChildren<CamouflageMinigameItem>();
        // One fox is destroyed and another is switched off and on again before the glass search;
        // the reactivated fox must still be found after 1.2 s of holding.
        Object.Destroy(foxes[1].gameObject);
        foxes[0].IsActive = false;
        foxes[0].IsActive = true;

        GrabGlassOnto(foxes[0].transform.position);
        EngineLoop.Run(1.2f);
        Assert.True(foxes[0].IsFound);
    }

    [Fact]
    public void Search_IdleGlassHoversAroundWhereItRests()
    {
        BuildSearchScene(5);
        CamouflageMinigameView view = OpenSearch();
        EngineLoop.Run(1f);
        // The texture container is watched for 600 steps with no input. Its height must move away
        // from where it rested by at least 0.1 and at most 0.4 pixels, so it hovers but only
        // slightly.
        Transform container = Get<Transform>(view.GetComponentInChildren<MagnifyingGlass>(), "m_TextureContainer");
        float rest = container.position.y;
        float farthest = 0;
        for (int i = 0; i < 600; i++)
        {
            EngineLoop.Step();
            farthest = Mathf.Max(farthest, Mathf.Abs(container.position.y - rest));
        }
        Assert.InRange(farthest, 0.1f, 0.4f);
    }

    [Fact]
    public void Search_ItemQuantityWithoutATrayLayout_LogsAndShowsNoTray()
    {
        // Only layouts for one to four items exist while five foxes are asked for, so the view
        // logs the missing configuration and shows no tray layout.
        BuildSearchScene(4);
        CamouflageMinigameView view = OpenSearch();
        Frames(2);
        Assert.True(Logged("Trying to display an amount of items that has no configurations"));
        Assert.Empty(view.GetComponentsInChildren<SearchAndCountTrayConfiguration>());
    }
}
