/*
 * Builds the coloring minigame's view, Eagle animal, crayon tool, tray, canvas quad and
 * scene-setup prefabs in the constructor, wiring their private fields through Set. Each fact then
 * opens the minigame with Open and drives it with Tap, Drag and EngineLoop. The facts share only
 * two fields: m_BlueRamp, checked by reference against the tool's material, and m_Telemetry, the
 * telemetry lines captured from the start. Painting is measured through Canvas and PixelsOf, which
 * find a part's canvas by its id and count its pixels of one exact colour. A drag on the Body side
 * must turn Body pixels blue and leave Wing's untouched.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The coloring minigame (Eagle), opened from its real entry with the view, animal, tool, tray, quad and scene-setup
/// prefabs built as the inspector would wire them: pick a crayon, paint the animal, reveal Next, complete.
/// </summary>
public class ColoringTests : GameTest
{
    /// <summary>
    /// Kept as a field so the pick test can check with Assert.Same that the blue crayon's ramp
    /// reaches the tool's material as this very texture.
    /// </summary>
    private readonly Texture2D m_BlueRamp = new Texture2D(4, 1);
    private readonly List<string> m_Telemetry;

    public ColoringTests()
    {
        // Built here, after the base has reset the engine.
        MainCamera(384);
        // Captured before anything runs, so the pick test can compare the whole list and prove the
        // Next tap logs exactly one line.
        m_Telemetry = LoggedMessages("Telemetry MiniGame");

        CrayonColorPalette palette = Prefab("CrayonColorPalette").AddComponent<CrayonColorPalette>();
        // Only two crayons exist. The brush colours are the exact values PixelsOf later counts,
        // and red gets a ramp of its own so that a wrong pick would fail the ramp check.
        Set(palette, "m_Colors", new List<CrayonColor> { Crayon(CrayonColor.eColorId.RED, Color.red, new Texture2D(4, 1)),
            Crayon(CrayonColor.eColorId.BLUE, Color.blue, m_BlueRamp) });
        ColoringScrollData scrollData = Prefab("CrayonScrollData").AddComponent<ColoringScrollData>();
        foreach (CrayonColor.eColorId id in new[] { CrayonColor.eColorId.RED, CrayonColor.eColorId.BLUE })
        {
            // The prefab name joins the enum name with "Crayon", so BLUE gives "BLUECrayon". The
            // 40 by 80 scale and the box collider give each button an area for Tap to hit.
            GameObject button = Prefab(id + "Crayon");
            button.transform.localScale = new Vector3(40, 80, 1);
            button.AddComponent<BoxCollider>();
            CrayonTrayButton trayButton = button.AddComponent<CrayonTrayButton>();
            Set(trayButton, "m_ColorId", id);
            Set(trayButton, "m_ColorPalette", palette);
            scrollData.m_Items.Add(button);
        }

        ColoringAnimal animal = Prefab("Minigames/Coloring/Animals/Eagle").AddComponent<ColoringAnimal>();
        Set(animal, "m_Type", GameEnums.eAnimal.EAGLE);
        // The canvas targets carry the ids of the shipped configuration's canvas groups for the Eagle.
        Set(animal, "m_CanvasTargets", new List<string> { "Body", "Wing" });
        Set(animal, "m_ScrollData", scrollData);
        // One payoff clip of one second. The pick test waits two seconds after Next, longer than
        // this clip, before checking completion.
        AnimationClip payoff = new AnimationClip { name = "Payoff", length = 1f };
        Animation animation = animal.gameObject.AddComponent<Animation>();
        animation.AddClip(payoff, payoff.name);
        Set(animal, "m_Animation", animation);
        Set(animal, "m_PayoffAnimationClips", new List<AnimationClip> { payoff });
        foreach (string part in new[] { "Body", "Wing" })
        {
            // Body sits at x -100 and Wing at x 100, both at z -1. The facts drag from x -125 to
            // -90, which stays on Body, so Wing's canvas must stay free of blue.
            GameObject sprite = Child(animal.gameObject, part, new Vector3(part == "Body" ? -100 : 100, 0, -1));
            sprite.AddComponent<Renderer>();
            BudgeSprite budgeSprite = sprite.AddComponent<BudgeSprite>();
            budgeSprite.AtlasData.SpriteDataList.Add(new SpriteData { name = part });
            Resources.Add("Textures/Minigames/Coloring/Animals/Eagle/Masks/" + part, Filled(64, Color.white));
        }

        Prefab("Minigames/Coloring/ColoringCanvasQuad").AddComponent<Renderer>();

        CrayonTool tool = Prefab("Minigames/Coloring/CrayonTool").AddComponent<CrayonTool>();
        GameObject visual = Child(tool.gameObject, "Visual");
        Set(tool, "m_ToolVisual", visual.transform);
        Set(tool, "m_CrayonRenderer", visual.AddComponent<Renderer>());
        Set(tool, "m_OffscreenAnchor", Child(tool.gameObject, "Offscreen", 700, -500).transform);
        Set(tool, "m_InactivityHint", tool.gameObject.AddComponent<ScrilbbleOnTargetHint>());

        CrayonTray tray = Prefab("Minigames/Coloring/CrayonTray").AddComponent<CrayonTray>();
        ScrollItemController scroll = Add<ScrollItemController>(tray.gameObject, "Scroll");
        Set(scroll, "m_IsVertical", true);
        Set(tray, "m_ScrollItemController", scroll);
        Set(tray, "m_CrayonToolAnchor", Child(tray.gameObject, "ToolAnchor", 60, 0).transform);

        ColoringMinigameSceneSetup setup = Prefab("Minigames/SceneSetups/ColoringMinigameSceneSetup").AddComponent<ColoringMinigameSceneSetup>();
        Set(setup, "m_AnimalAnchor", Child(setup.gameObject, "AnimalAnchor").transform);
        Set(setup, "m_ToolAnchor", Child(setup.gameObject, "ToolAnchor", new Vector3(0, 0, -5)).transform);
        Set(setup, "m_TrayAnchor", Child(setup.gameObject, "TrayAnchor", -450, 250).transform);

        ColoringMinigameView view = Prefab("Prefabs/Views/ColoringMinigameView").AddComponent<ColoringMinigameView>();
        ColoringCanvasConstructor constructor = view.gameObject.AddComponent<ColoringCanvasConstructor>();
        // The brush is a single white pixel drawn at scale 0.125. The range of 1000 to 200000 blue
        // pixels that the facts accept comes from this brush together with the drag path.
        Set(constructor, "m_BrushTexture", Filled(1, Color.white));
        Set(constructor, "m_BrushScale", 0.125f);
        ColoringTouchController controller = Add<ColoringTouchController>(view.gameObject, "ColoringTouchController");
        Set(controller, "m_ColoringCanvasConstructor", constructor);
        UIButton next;
        // NextButton returns the reveal component and hands back the UIButton through out, because
        // the view needs both. The pick test later finds the button by the name "NextButton" among
        // inactive children.
        RevealNextButton reveal = NextButton(view.gameObject, 450, -300, out next);
        next.transform.localScale = new Vector3(80, 80, 1);
        Set(view, "m_ColoringCanvasConstructor", constructor);
        Set(view, "m_CrayonColorPalette", palette);
        Set(view, "m_NextButton", next);
        Set(view, "m_RevealNextButton", reveal);
    }

    private static CrayonColor Crayon(CrayonColor.eColorId id, Color brush, Texture ramp)
    {
        CrayonColor color = new CrayonColor();
        Set(color, "m_ColorId", id);
        Set(color, "m_BrushColor", brush);
        Set(color, "m_RampTexture", ramp);
        return color;
    }

    private static Texture2D Filled(int size, Color color)
    {
        // Filled(64, Color.white) gives a 64 by 64 texture of 4096 white pixels. Apply commits
        // them before the texture is handed on.
        Texture2D texture = new Texture2D(size, size);
        texture.SetPixels(Enumerable.Repeat(color, size * size).ToArray());
        texture.Apply();
        return texture;
    }

    private ColoringMinigameView Open()
    {
        // Loads the Eagle sequence's minigame on MainScene. The three frames let the view come up
        // before IsType checks that CurrentView is exactly a ColoringMinigameView.
        GameplayController.Instance.LoadMinigame("MainScene", "Eagle", true);
        Frames(3);
        return Assert.IsType<ColoringMinigameView>(CurrentView);
    }

    private static ColoringAnimalCanvas Canvas(Component view, string part)
    {
        // Single throws unless exactly one canvas carries the id, so a part that built no canvas,
        // or two, fails the fact here.
        return view.GetComponentsInChildren<ColoringAnimalCanvas>().Single(canvas => canvas.Id == part);
    }

    private static int PixelsOf(ColoringAnimalCanvas canvas, Color color)
    {
        // Colours are compared exactly, so blended or partly transparent pixels are not counted.
        return canvas.CanvasTexture.GetPixels().Count(pixel => pixel == color);
    }

    [Fact]
    public void PickCrayon_PaintBody_RevealsNext_NextAutoFillsSendsColorsAndEndsTheSequence()
    {
        ColoringMinigameView view = Open();
        CrayonTrayButton blue = view.GetComponentsInChildren<CrayonTrayButton>().Single(b => b.Color.ColorId == CrayonColor.eColorId.BLUE);
        CrayonTool tool = view.GetComponentInChildren<CrayonTool>();
        ColoringCanvasConstructor constructor = view.GetComponent<ColoringCanvasConstructor>();

        Tap(blue);
        Assert.Equal(CrayonColor.eColorId.BLUE, tool.Color.ColorId);
        Assert.Same(m_BlueRamp, tool.GetComponentInChildren<Renderer>().material.GetTexture("_RampTex"));
        Assert.False(blue.gameObject.activeSelf);
        Assert.All(constructor.GroupedCanvas, group => Assert.True(group.IsEnabled));

        ColoringAnimalCanvas body = Canvas(view, "Body");
        ColoringAnimalCanvas wing = Canvas(view, "Wing");
        // Three points from x -125 to -90, around Body's centre at x -100.
        Drag(new Vector3(-125, 0, 0), new Vector3(-110, 5, 0), new Vector3(-90, 0, 0));
        // At least 1000 blue pixels shows the stroke landed. The upper bound keeps a fill far
        // beyond the stroke from passing.
        Assert.InRange(PixelsOf(body, Color.blue), 1000, 200000);
        // The hit count must lie between 1 and one short of the check points, so the short stroke
        // counts as started but not finished.
        Assert.InRange(body.Evaluation.HitCount, 1, body.Evaluation.CheckPointCount - 1);
        Assert.Equal(0, PixelsOf(wing, Color.blue));
        Assert.True(body.Group.IsGroupCanvasTouched);
        Assert.False(wing.Group.IsGroupCanvasTouched);

        UIButton next = view.GetComponentsInChildren<UIButton>(true).Single(button => button.name == "NextButton");
        // 1.5 seconds of engine time after painting is enough for Next to be showing.
        EngineLoop.Run(1.5f);
        Assert.True(next.gameObject.activeInHierarchy);

        Tap(next);
        // The Next tap autofills: Body's autofill texture takes the picked blue, and untouched
        // Wing's stays clear. One telemetry line names the minigame type, the animal and the
        // colours used.
        Assert.Equal(Color.blue, ((Texture2D)body.AutofillRenderer.material.mainTexture).GetPixel(0, 0));
        Assert.Equal(Color.clear, ((Texture2D)wing.AutofillRenderer.material.mainTexture).GetPixel(0, 0));
        Assert.Equal(new[] { "Telemetry MiniGame_MiniGameType_AnimalName_ColorsUsed ColoringMinigame Eagle Blue" }, m_Telemetry);

        // Two seconds cover the one-second payoff clip before the return to the main menu with the
        // Eagle completed.
        EngineLoop.Run(2f);
        AssertCompletedOnTheMainMenu(GameEnums.eAnimal.EAGLE);
    }

    [Fact]
    public void CanvasWithoutAnEvaluation_IsStillPainted()
    {
        ColoringMinigameView view = Open();
        Tap(view.GetComponentsInChildren<CrayonTrayButton>().Single(b => b.Color.ColorId == CrayonColor.eColorId.BLUE));
        ColoringAnimalCanvas body = Canvas(view, "Body");
        // Evaluation is cleared after the canvas is built, so painting must not depend on it.
        body.Evaluation = null;

        Drag(new Vector3(-125, 0, 0), new Vector3(-110, 5, 0), new Vector3(-90, 0, 0));
        Assert.InRange(PixelsOf(body, Color.blue), 1000, 200000);
    }

    [Fact]
    public void DragBeforeAnyCrayonIsPicked_PaintsNothing()
    {
        ColoringMinigameView view = Open();
        ColoringAnimalCanvas body = Canvas(view, "Body");

        Drag(new Vector3(-125, 0, 0), new Vector3(-110, 5, 0), new Vector3(-90, 0, 0));
        // The run matches the time Next took to show in the pick test. The last check therefore
        // proves Next stayed hidden, not merely that it has not shown yet.
        EngineLoop.Run(1.5f);

        Assert.Equal(body.CanvasTexture.width * body.CanvasTexture.height, PixelsOf(body, Color.clear));
        Assert.Equal(0, body.Evaluation.HitCount);
        Assert.False(body.Group.IsGroupCanvasTouched);
        Assert.False(view.GetComponentsInChildren<UIButton>(true).Single(button => button.name == "NextButton").gameObject.activeInHierarchy);
    }
}
