/*
 * Builds the crocodile matching prefabs by hand in the constructor, opens the minigame through
 * GameplayController.LoadMinigame and plays it with presses. The helpers depend on what the
 * constructor makes: parts named by type and variant, two straight paths at UPPER_PATH_Y and
 * LOWER_PATH_Y, and payoff sprites named "Croco0", then variant, then type, which Shown looks up.
 * Open checks nine parts riding their paths. Drag waits for an on-screen part of one type and
 * drags it, and RunUntil steps the loop until a condition holds or time runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The matching minigame (Crocodile), opened from its real entry with the view, scene-setup and animal prefabs built as
/// the inspector would wire them: parts ride two paths under the zones; drag them into their zones, reveal Next, payoff.
/// </summary>
public class MatchingTests : GameTest
{
    /// <summary>
    /// These heights are both the y of the BezierPath control points and the heights OnPath tests
    /// against.
    /// </summary>
    private const float UPPER_PATH_Y = -2.5f;
    private const float LOWER_PATH_Y = -4f;

    /// <summary>
    /// Only the messages matching "Telemetry MiniGame"; the main test compares the whole list.
    /// </summary>
    private readonly List<string> m_Telemetry;

    public MatchingTests()
    {
        // A fixed seed gives the game's uses of UnityEngine.Random the same values on every run.
        UnityEngine.Random.InitState(10);
        // Made at boot (GameStart) before any line plays; a line started without it never ends.
        AudioManager audioManager = AudioManager.Instance;
        MainCamera();
        m_Telemetry = LoggedMessages("Telemetry MiniGame");

        // The animal: two variants of each part type and three ramps, so each type gets one clone; three zones above.
        MatchingAnimal animal = Prefab("Minigames/Matching/Animals/Crocodile").AddComponent<MatchingAnimal>();
        Set(animal, "m_Type", GameEnums.eAnimal.CROCODILE);
        Set(animal, "m_AnimationSettings", animal.gameObject.AddComponent<CrocodileAnimationSettings>());
        Set(animal, "m_ColorRamps", new[] { "Green", "Blue", "Red" }.Select(c => new Texture2D(4, 1) { name = "Crocodile" + c + "Ramp" }).ToArray());
        Set(animal, "m_Outlines", new[] { Child(animal.gameObject, "Outline").transform });
        GameObject partsRoot = Child(animal.gameObject, "Parts");
        Set(animal, "m_PartsRoot", partsRoot.transform);
        GameObject payoff = Child(animal.gameObject, "Payoff");
        payoff.SetActive(false);
        AnimationClip clip = new AnimationClip { name = "Payoff", length = 1f };
        Animation animation = payoff.AddComponent<Animation>();
        animation.AddClip(clip, clip.name);
        Set(animal, "m_Animation", animation);
        Set(animal, "m_PayoffAnimationClips", new List<AnimationClip> { clip });
        List<MatchingAnimalPart> parts = new List<MatchingAnimalPart>();
        List<MatchingAnimalPartZone> zones = new List<MatchingAnimalPartZone>();
        foreach (MatchingAnimal.eAnimalPartType type in Enum.GetValues(typeof(MatchingAnimal.eAnimalPartType)))
        {
            // HEAD becomes "Head", which names the zone "HeadZone", the parts "Head1" and "Head2",
            // and the payoff sprites "Croco01Head" and "Croco02Head".
            string typeName = type.ToString().Substring(0, 1) + type.ToString().Substring(1).ToLower();
            // Zones sit 3 apart along x: the type with value 1 is at 0 and the type with value 0
            // is at -3.
            GameObject zone = Child(animal.gameObject, typeName + "Zone", new Vector3(3 * (int)type - 3, 0, 0));
            zone.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            GameObject anchor = Child(zone, "Anchor", new Vector3(0, 0, -1));
            anchor.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            GameObject silhouette = Child(zone, "Silhouette");
            MatchingAnimalPartZone partZone = zone.AddComponent<MatchingAnimalPartZone>();
            Set(partZone, "m_Type", type);
            Set(partZone, "m_Anchor", anchor.transform);
            Set(partZone, "m_Silhouette", silhouette.AddComponent<BudgeSprite>());
            zones.Add(partZone);
            for (int id = 1; id <= 2; id++)
            {
                GameObject part = Child(partsRoot, typeName + id);
                part.AddComponent<BoxCollider>();
                MatchingAnimalPart animalPart = part.AddComponent<MatchingAnimalPart>();
                Set(animalPart, "m_Type", type);
                Set(animalPart, "partId", id);
                Set(animalPart, "m_GreyscaleSprites", new[] { Sprite(part, typeName + id + "Sprite") });
                parts.Add(animalPart);
                Sprite(payoff, "Croco0" + id + typeName);
            }
        }
        Set(animal, "m_AnimalParts", parts);
        Set(animal, "m_AnimalPartZones", zones);

        // The scene setup: two straight paths below the animal, nine slots along them, the unused parts far below.
        MatchingMinigameSceneSetup setup = Prefab("Minigames/SceneSetups/MatchingMinigameSceneSetup").AddComponent<MatchingMinigameSceneSetup>();
        Set(setup, "m_AnimalAnchor", Child(setup.gameObject, "AnimalAnchor", 0, 1).transform);
        Set(setup, "m_OffscreenAnchor", Child(setup.gameObject, "Offscreen", 0, -20).transform);
        Set(setup, "m_NbPathSections", 8);
        // A scale of 1 matches the assertions that a part sent back to a path has localScale
        // Vector3.one.
        Set(setup, "m_UnusedPartScale", 1f);
        Set(setup, "m_Paths", new[] { UPPER_PATH_Y, LOWER_PATH_Y }.Select(y =>
        {
            BezierPath path = Add<BezierPath>(setup.gameObject, "Path");
            // Each path runs straight from x -6 to 6, the same span as OnPath's default reach.
            path.m_ControlPoints = new[] { new Vector3(-6, y, 0), new Vector3(6, y, 0) };
            return path;
        }).ToArray());

        MatchingMinigameView view = Prefab("Prefabs/Views/MatchingMinigameView").AddComponent<MatchingMinigameView>();
        MatchingController controller = Add<MatchingController>(view.gameObject, "MatchingController");
        GameObject generatorObject = Child(view.gameObject, "PathGenerator");
        generatorObject.AddComponent<BoxCollider>().size = new Vector3(13, 10, 20);
        MatchingPathGenerator generator = generatorObject.AddComponent<MatchingPathGenerator>();
        Set(generator, "m_MatchingController", controller);
        UIButton next;
        RevealNextButton reveal = NextButton(view.gameObject, 5, 3.5f, out next);
        Set(controller, "m_MatchingPathGenerator", generator);
        Set(controller, "m_InactivityHint", Add<MoveToTargetHint>(view.gameObject, "Hint"));
        Set(controller, "m_NextButton", next);
        Set(controller, "m_RevealNextButton", reveal);
        Set(view, "m_MatchingController", controller);
        Set(view, "m_MatchingPathGenerator", generator);
    }

    // A renderer showing one named frame.
    private static BudgeSprite Sprite(GameObject parent, string frame)
    {
        // The frame is given the object's own name, which is how Shown finds its renderer.
        GameObject sprite = Child(parent, frame);
        sprite.AddComponent<Renderer>();
        BudgeSprite budgeSprite = sprite.AddComponent<BudgeSprite>();
        budgeSprite.AtlasData.SpriteDataList.Add(new SpriteData { name = frame });
        return budgeSprite;
    }

    private static bool RunUntil(Func<bool> condition, float seconds)
    {
        // Steps one FixedStep at a time until the condition holds or the time is spent, and then
        // reports the condition. With a 0.02 step, 4 s would be at most 200 steps.
        for (float time = 0; time < seconds && !condition(); time += EngineLoop.FixedStep)
        {
            EngineLoop.Step();
        }
        return condition();
    }

    // On one of the paths, and with a smaller reach, clear of the path ends where parts bunch up.
    private static bool OnPath(MatchingAnimalPart part, float reach = 6f)
    {
        Vector3 position = part.transform.position;
        // The x limit and a y within 0.01 of either path must both hold; Drag passes 4.5 to stay
        // clear of the path ends.
        return Math.Abs(position.x) <= reach && (Math.Abs(position.y - UPPER_PATH_Y) < 0.01f || Math.Abs(position.y - LOWER_PATH_Y) < 0.01f);
    }

    private MatchingAnimal Open()
    {
        GameplayController.Instance.LoadMinigame("MainScene", "Crocodile", true);
        Frames(3);
        MatchingMinigameView view = Assert.IsType<MatchingMinigameView>(CurrentView);
        Assert.IsType<MatchingMinigameData>(GameplayController.Instance.CurrentMinigameData);
        MatchingAnimal animal = view.GetComponentInChildren<MatchingAnimal>();
        // Two variants plus one clone for each of the three types gives 9 parts, and each type's
        // three parts must carry three different ramps.
        Assert.Equal(9, animal.Parts.Count);
        Assert.All(Enum.GetValues(typeof(MatchingAnimal.eAnimalPartType)).Cast<MatchingAnimal.eAnimalPartType>(), type =>
            Assert.Equal(3, animal.Parts.Where(p => p.Type == type).Select(p => p.ColorRamp).Distinct().Count()));
        // The parts fly in, then ride their paths.
        EngineLoop.Run(1.2f);
        Assert.All(animal.Parts, part => Assert.True(OnPath(part)));
        float[] before = animal.Parts.Select(part => part.transform.position.x).ToArray();
        EngineLoop.Run(0.5f);
        // At least 6 of the 9 parts must have moved more than 0.2 to the right in 0.5 s, which
        // shows they ride their paths.
        Assert.InRange(animal.Parts.Where((part, i) => part.transform.position.x > before[i] + 0.2f).Count(), 6, 9);
        return animal;
    }

    // A part of that type riding its path on screen (waits for one), dragged to the world point and released there.
    private MatchingAnimalPart Drag(MatchingAnimal animal, MatchingAnimal.eAnimalPartType type, Vector3 to)
    {
        Func<MatchingAnimalPart> find = () => animal.Parts.FirstOrDefault(p => p.Type == type && OnPath(p, 4.5f));
        // Waits up to 4 s for a matching part; the assertion fails if none appears.
        Assert.True(RunUntil(() => find() != null, 4f));
        MatchingAnimalPart part = find();
        // The part is pressed where it is, dragged through the midpoint to the target, and
        // released there.
        Press(part.transform.position, true);
        Press((part.transform.position + to) / 2, true);
        Press(to, true);
        Press(to, false);
        return part;
    }

    private static Renderer Shown(MatchingAnimal animal, string frame)
    {
        // Includes inactive renderers, and Single fails if no renderer or more than one has the
        // name.
        return animal.Animation.GetComponentsInChildren<Renderer>(true).Single(r => r.name == frame);
    }

    [Fact]
    public void DragPartsIntoTheirZones_SwapsLastPartPromptRevealsNext_NextPlaysPayoffSendsColorsAndEndsTheSequence()
    {
        MatchingAnimal animal = Open();
        UIButton next = CurrentView.GetComponentsInChildren<UIButton>(true).Single();

        MatchingAnimalPartZone headZone = animal.GetZone(MatchingAnimal.eAnimalPartType.HEAD);
        // The anchor is turned 30° before the drop, so the snapped part must take on that
        // rotation.
        headZone.Anchor.rotation = Quaternion.Euler(0, 0, 30);
        MatchingAnimalPart firstHead = Drag(animal, MatchingAnimal.eAnimalPartType.HEAD, headZone.transform.position);
        Assert.True(Playing("EVMEVANCC_IG_PieceSnapPosition"));
        Frames(5);
        Assert.Equal(headZone.Anchor.position, firstHead.transform.position);
        Assert.Same(firstHead, animal.GetPartInZone(headZone));

        // A second head takes the zone; the first goes back to a path.
        MatchingAnimalPart head = Drag(animal, MatchingAnimal.eAnimalPartType.HEAD, headZone.transform.position);
        // The second head takes the zone, and the first goes back to a path at scale one.
        Frames(20);
        Assert.Same(head, animal.GetPartInZone(headZone));
        Assert.Equal(headZone.Anchor.position, head.transform.position);
        // Compared to 3 decimal places.
        Assert.Equal(30f, head.transform.eulerAngles.z, 3);
        Assert.True(OnPath(firstHead));
        Assert.Equal(Vector3.one, firstHead.transform.localScale);

        MatchingAnimalPart body = Drag(animal, MatchingAnimal.eAnimalPartType.BODY, animal.GetZone(MatchingAnimal.eAnimalPartType.BODY).transform.position);
        // With two zones filled, Next is still hidden.
        Assert.False(next.gameObject.activeInHierarchy);
        // One zone left: the prompt asks for the last part.
        Assert.True(RunUntil(() => Playing("EvmevanCC_MatchingParts_OneMore"), 12f));

        MatchingAnimalPart tail = Drag(animal, MatchingAnimal.eAnimalPartType.TAIL, animal.GetZone(MatchingAnimal.eAnimalPartType.TAIL).transform.position);
        Assert.True(Playing("EvmevanCC_MatchingParts_Done"));
        Assert.True(RunUntil(() => next.gameObject.activeInHierarchy, 1.5f));

        Tap(next);
        // Tapping Next hides it and leaves only the three chosen parts active.
        Assert.False(next.gameObject.activeSelf);
        MatchingAnimalPart[] chosen = { head, body, tail };
        Assert.All(animal.Parts, part => Assert.Equal(chosen.Contains(part), part.gameObject.activeSelf));
        Assert.True(animal.Animation.gameObject.activeInHierarchy);
        foreach (MatchingAnimalPart part in chosen)
        {
            // The first four letters of Name are used as the type word, which fits the four-letter
            // Head, Body and Tail.
            string typeName = part.Name.Substring(0, 4);
            Renderer shown = Shown(animal, "Croco0" + part.PartId + typeName);
            Assert.True(shown.enabled);
            Assert.Same(part.ColorRamp, shown.material.GetTexture("_RampTex"));
            // 3 - PartId picks the other variant (1 gives 2, 2 gives 1), whose sprite must stay
            // hidden.
            Assert.False(Shown(animal, "Croco0" + (3 - part.PartId) + typeName).enabled);
        }
        // Joins one value per chosen part, in head, body, tail order, with commas. For ramps,
        // "CrocodileGreenRamp" becomes "Green".
        Func<Func<MatchingAnimalPart, string>, string> names = name => string.Join(",", chosen.Select(name));
        Assert.Equal(new[]
        {
            "Telemetry MiniGame_MiniGameType_AnimalName_ColorsUsed MatchingMinigame Crocodile " + names(p => p.ColorRamp.name.Replace("Crocodile", "").Replace("Ramp", "")),
            "Telemetry MiniGame_MiniGameType_AnimalName_ColorsUsed MatchingMinigame Crocodile " + names(p => p.Name),
        }, m_Telemetry);

        EngineLoop.Run(1.5f);
        // 1.5 s after Next, the crocodile is recorded as completed on the main menu.
        AssertCompletedOnTheMainMenu(GameEnums.eAnimal.CROCODILE);
    }

    // The crocodile's feet are shared by its variants; the dolphin's eyes are each head's own.
    [Theory]
    [InlineData(typeof(CrocodileAnimationSettings), MatchingAnimal.eAnimalPartType.BODY, 1, "CrocoBackLegRightFoot", true)]
    [InlineData(typeof(DolphinAnimationSettings), MatchingAnimal.eAnimalPartType.HEAD, 1, "Head02Eyes2", false)]
    public void Payoff_ShowsTheSpritesOfThePlacedPartsVariantOnly(Type settings, MatchingAnimal.eAnimalPartType type, int partId, string sprite, bool shown)
    {
        MatchingAnimal prefab = Prefabs.GetComponentInChildren<MatchingAnimal>(true);
        // The settings component and the extra sprite are put on the prefab before Open, so the
        // opened animal has them.
        Set(prefab, "m_AnimationSettings", prefab.gameObject.AddComponent(settings));
        Sprite(prefab.Animation.gameObject, sprite);
        MatchingAnimal animal = Open();

        // The variant is placed directly with SetPartInZone, with no drag.
        animal.SetPartInZone(animal.GetZone(type), animal.Parts.First(part => part.Type == type && part.PartId == partId));
        animal.PlayPayoffAnimation();
        Assert.Equal(shown, Shown(animal, sprite).enabled);
    }

    [Fact]
    public void NextReveal_HiddenWhileItMoves_StaysHidden()
    {
        UIButton next;
        RevealNextButton reveal = NextButton(new GameObject("View"), 5, 3.5f, out next);
        Frames(1);
        bool revealed = false;
        // The reveal is hidden 0.5 s into its movement. One second later the button is still
        // inactive and the callback has never run.
        reveal.ShowNextButton(true, () => revealed = true);
        EngineLoop.Run(0.5f);
        reveal.ShowNextButton(false);
        EngineLoop.Run(1f);
        Assert.False(next.gameObject.activeSelf);
        Assert.False(revealed);
    }

    [Fact]
    public void PartDroppedOutsideAnyZoneOrOnAnotherTypesZone_GoesBackToItsPath()
    {
        MatchingAnimal animal = Open();
        // One drop is on empty space and one is on the body zone. Each must play the snap-back
        // sound, return the head to a path at scale one and leave no zone occupied.
        foreach (Vector3 drop in new[] { new Vector3(0, 3.5f, 0), animal.GetZone(MatchingAnimal.eAnimalPartType.BODY).transform.position })
        {
            MatchingAnimalPart head = Drag(animal, MatchingAnimal.eAnimalPartType.HEAD, drop);
            Assert.True(Playing("EVMEVANCC_IG_PieceSnapBack"));
            Frames(20);
            Assert.True(OnPath(head));
            Assert.Equal(Vector3.one, head.transform.localScale);
            Assert.Equal(0, animal.GetNumZonesOccupied());
        }
        Assert.False(CurrentView.GetComponentsInChildren<UIButton>(true).Single().gameObject.activeInHierarchy);
    }
}
