/*
 * Builds the feeding minigame's view, scene setup, Frog and Fish animals and three food prefabs in
 * the constructor, wiring their private fields by name. Each fact opens one animal's minigame with
 * Open, which keeps the view, animal, eating context and food generator in fields. Open also
 * registers a Listener with the context that records each eaten food in m_Pooled once the food is
 * back in its pool and off the live list. Facts step the engine with Frames and Until, tap through
 * TapAndEat, which returns the eating state ids in turn, and read private state with Get. Facts
 * that change the configuration through Configure or edit a loaded prefab do so before Open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The feeding minigame opened from its sequence, with only what its view prefab, scene setup, animal
/// prefab and food prefabs hold: a tapped insect is eaten by the frog's tongue or the fish's water spit,
/// and three goal colours eaten complete the minigame.
/// </summary>
public class FeedingTests : GameTest
{
    /// <summary>
    /// The frog's path through the eating states, which TapAndEat must return in this order whether
    /// the tongue hits or misses.
    /// </summary>
    private static readonly string[] TONGUE_STATES = { "PREEXTEND_STATE", "EXTEND_STATE", "EAT_STATE", "RETRACT_STATE", "SWALLOW_STATE" };
    /// <summary>
    /// The names of the food prefabs and of eFoodType members, both built from this list.
    /// </summary>
    private static readonly string[] FOODS = { "Fly", "Dragonfly", "Mosquito" };
    /// <summary>
    /// Prefix of each catch's telemetry line; the animal's name and Matched or Unmatched follow, as
    /// in "Frog Matched".
    /// </summary>
    private const string FLY_CAUGHT = "Telemetry MiniGame_MiniGameType_AnimalName_FlyCaught FeedingMinigame ";

    /// <summary>
    /// Five ramps shared by every food, so a food, its tray icon, its bubble copy and the painted
    /// body part can be compared by reference.
    /// </summary>
    private readonly Texture2D[] m_Ramps = new Texture2D[5];
    /// <summary>
    /// All logged messages, unfiltered; the facts search them for catch lines.
    /// </summary>
    private readonly List<string> m_Log;
    // The foods eaten, each found back in its pool when the eating context reports it.
    private readonly List<Food> m_Pooled = new List<Food>();
    private FeedingMinigameView m_View;
    private FeedingAnimal m_Animal;
    private EatingContext m_Context;
    private FoodGenerator m_Generator;

    public FeedingTests()
    {
        m_Log = LoggedMessages();
        MainCamera(384);
        // Registers the ramp shader with its _RampTex property, the property that RampOf and
        // PartRamp read.
        Shader.Create("Custom/ColorRamp", "_RampTex");
        for (int i = 0; i < m_Ramps.Length; i++)
        {
            m_Ramps[i] = new Texture2D(8, 1) { name = "Ramp" + i };
        }

        BuildView();
        BuildSceneSetup();
        BuildAnimal("Frog", GameEnums.eAnimal.FROG);
        BuildAnimal("Fish", GameEnums.eAnimal.FISH);
        foreach (string food in FOODS)
        {
            BuildFood(food);
        }
    }

    [Fact]
    public void Frog_EatsTappedGoalInsectsWithItsTongue_ThreeGoalsCompleteTheMinigameAfterTheOutroVoiceOver()
    {
        Open("Frog");
        Assert.Equal(3, LiveFoods().Count);
        Assert.All(LiveFoods(), food => Assert.Contains(food.FoodType.ToString(), FOODS));
        FeedingTray tray = m_View.GetComponentInChildren<FeedingTray>();
        Transform[] trayIcons = Get<Transform[]>(tray, "m_FoodAnchors");
        Transform bubbleContent = Get<Transform>(m_Animal.ThoughtBubble, "m_ParentObjectInBubble");

        // For each goal, waits for a goal-coloured insect and lets it fly within 200 of the
        // centre. It then checks that the thought bubble's newest item and this goal's tray slot
        // both show the insect's ramp.
        for (int goal = 0; goal < 3; goal++)
        {
            Until(() => LiveFoods().Exists(m_Generator.IsGoalColor));
            Food food = LiveFoods().Find(m_Generator.IsGoalColor);
            Texture ramp = food.CurrentColorRamp;
            Until(() => Mathf.Abs(food.transform.position.x) < 200);
            Assert.True(m_Animal.ThoughtBubble.gameObject.activeSelf);
            Assert.Same(ramp, RampOf(bubbleContent.GetChild(bubbleContent.childCount - 1)));
            Food trayIcon = trayIcons[goal].GetComponentInChildren<Food>();
            Assert.Same(ramp, RampOf(trayIcon.transform));

            // Eating the insect paints body group goal with its ramp, returns it to the pool,
            // ticks the slot's checkmark and logs one more Matched catch.
            Assert.Equal(TONGUE_STATES, TapAndEat(ScreenPoint(food.transform.position)));
            Assert.Same(ramp, PartRamp(goal));
            Assert.Contains(food, m_Pooled);
            Assert.True(Get<GameObject[]>(tray, "m_Checkmarks")[goal].activeSelf);
            Assert.Equal(goal + 1, m_Log.Count(line => line == FLY_CAUGHT + "Frog Matched"));
        }

        // The payoff animation, then the outro's congratulation line: the minigame ends once it has played.
        AudioSource voice = Get<AudioSource>(AudioManager.Instance, "m_VOSource");
        // A clip counts as the congratulation when its name is one of the VOData paths.
        Until(() => voice.isPlaying && VOData.MINIGAME_COMPLETED_CONGRATULATIONS.Exists(vo => vo.m_VOPath == voice.clip.name));
        Assert.Same(m_View, CurrentView);
        Assert.True(Playing("AmbientFlies"));
        // Leaving for the main menu stops both the voice and the ambient flies sound.
        Until(() => CurrentView.Key == "MAIN_MENU");
        Assert.False(voice.isPlaying);
        Assert.False(Playing("AmbientFlies"));
        Assert.True(AnimalDataManager.Instance.GetAnimalData(GameEnums.eAnimal.FROG).IsCompleted);
    }

    [Fact]
    public void Fish_SpitsWaterAtTheTappedInsect_ThroughTheFishStates()
    {
        Open("Fish");
        Frames(70);
        Food food = LiveFoods()[0];
        Texture ramp = food.CurrentColorRamp;

        string[] states = TapAndEat(ScreenPoint(food.transform.position));

        // For the Fish, pre-extend switches to its fish branch through m_FishNextState, set in
        // BuildView. Both branches end in SWALLOW_STATE.
        Assert.Equal(new[] { "PREEXTEND_STATE", "FISH_EXTEND_STATE", "FISH_EAT_STATE", "FISH_RETRACT_STATE", "SWALLOW_STATE" }, states);
        // SoundsPlayed lists the clips assigned to the audio sources, so the water spit is there
        // and the tongue sound never was.
        Assert.Contains("EVMEVANCC_IG_WaterSpit", SoundsPlayed());
        Assert.DoesNotContain("EVMEVANCC_IG_TongueOut", SoundsPlayed());
        Assert.Same(ramp, PartRamp(0));
        Assert.Contains(food, m_Pooled);
        // The eaten insect ends where the tongue started; the Vector2 casts leave z out of the
        // comparison.
        Assert.Equal((Vector2)m_Context.InitialTonguePosition, (Vector2)food.transform.position);
        // The first live insect is not the goal colour at this point, so its catch is logged
        // Unmatched.
        Assert.Contains(FLY_CAUGHT + "Fish Unmatched", m_Log);
    }

    [Fact]
    public void Frog_TapOnEmptySpace_ShootsTheTongueAtTheMissPoint_AndEatsNothing()
    {
        Open("Frog");
        Frames(70);
        Vector3 tongueEnd = Vector3.zero;

        // (-480, -350) lies left of MinX at -450 and below the lowest insect row at y -60, so the
        // tap hits no insect.
        string[] states = TapAndEat(ScreenPoint(new Vector3(-480, -350, 0)), state =>
        {
            // tongueEnd is overwritten on every frame of EAT_STATE, so it holds the tip's position
            // from that state's last frame.
            if (state == "EAT_STATE")
            {
                tongueEnd = m_Animal.TongueTipAnchor.position;
            }
        });

        Assert.Equal(TONGUE_STATES, states);
        // On a miss the tongue reaches MissedTapPosition; only x and y are compared.
        Assert.Equal((Vector2)m_Animal.MissedTapPosition, (Vector2)tongueEnd);
        Assert.Contains("TongueMiss", SoundsPlayed());
        Assert.Empty(m_Pooled);
        // A null ramp on group 0 means no body group was recoloured.
        Assert.Null(PartRamp(0));
        Assert.DoesNotContain(m_Log, line => line.StartsWith(FLY_CAUGHT));
        // Touch handling returns after the eating ends; two frames are allowed for it.
        Frames(2);
        Assert.True(TouchManager.Instance.IsHandlingTouches);
    }

    [Fact]
    public void Frog_GoalColourDueOnAFullScreen_ComesAsAnInsectEscapes()
    {
        // With at most three insects on screen, the goal colour due after the short initial delay
        // of 1 finds the screen full. The first live insect must leave to make room for it.
        Configure("FeedingMinigameMaxFoodOnScreen", "3", "FeedingMinigameGoalColorInitialSpawnDelay", "1");
        Open("Frog");
        Food escaping = LiveFoods()[0];

        Frames(70);
        Assert.Single(LiveFoods(), m_Generator.IsGoalColor);
        Assert.Equal(3, LiveFoods().Count);
        Assert.DoesNotContain(escaping, LiveFoods());
        // Past the end of the escaped insect's path: it left the path, so nothing recycles it twice.
        Frames(240);
    }

    [Fact]
    public void Frog_InsectsOnAnchors_EscapeInTurn()
    {
        // The loaded scene-setup prefab is edited before Open, so the opened minigame has no paths
        // to fly along.
        Set(Resources.Load<GameObject>("Minigames/SceneSetups/FeedingMinigameSceneSetup").GetComponent<FeedingMinigameSceneSetup>(), "m_Paths", new BezierPath[0]);
        Open("Frog");
        Food first = LiveFoods()[0];

        // The first insect leaves the live list, and fifty frames later it is past x -400, the far
        // side from the anchors at x 480.
        Until(() => !LiveFoods().Contains(first));
        Frames(50);
        Assert.True(first.transform.position.x < -400);
    }

    [Fact]
    public void Frog_NoInsectLeftWhenTheInactivityHintIsDue_HintsOnceOneHasCome()
    {
        // With one insect at most and an inactivity interval of 2 on the view prefab, eating the
        // single insect leaves none live when the hint comes due.
        Configure("FeedingMinigameMaxFoodOnScreen", "1");
        Set(Resources.Load<GameObject>("Prefabs/Views/FeedingMinigameView").GetComponent<EatingController>(), "m_InactivityInterval", 2f);
        Open("Frog");
        Frames(70);
        TapAndEat(ScreenPoint(LiveFoods()[0].transform.position));
        Assert.Empty(LiveFoods());
        Transform hint = m_View.GetComponentInChildren<MoveToTargetHint>().transform;
        // The hint's position is taken once the screen is empty. Until fails the fact unless the
        // hint moves within 3000 frames.
        Vector3 stopped = hint.position;

        Until(() => hint.position != stopped);
    }

    [Fact]
    public void Frog_NextGoalComingAsTheBubbleBursts_StaysInTheBubble()
    {
        // The next goal is due by the time the first is eaten, and the bubble bursts before its item goes.
        Configure("FeedingMinigameGoalColorSpawnDelay", "1");
        // Explode on the frog prefab's bubble is shortened from BuildAnimal's 1.5 to 1 before
        // Open, so the clone gets the shorter clip.
        ThoughtBubble prefabBubble = Get<ThoughtBubble>(Resources.Load<GameObject>("Minigames/Feeding/Animals/Frog").GetComponent<FeedingAnimal>(), "m_ThoughtBubble");
        Get<Animation>(prefabBubble, "m_Animation").GetClip("Explode").length = 1f;
        Open("Frog");
        Until(() => LiveFoods().Exists(m_Generator.IsGoalColor));
        Food food = LiveFoods().Find(m_Generator.IsGoalColor);
        Frames(70);
        Until(() => Mathf.Abs(food.transform.position.x) < 200);
        TapAndEat(ScreenPoint(food.transform.position));

        Until(() => LiveFoods().Exists(m_Generator.IsGoalColor));
        Texture ramp = LiveFoods().Find(m_Generator.IsGoalColor).CurrentColorRamp;
        // Sixty frames let the first bubble's burst play out before its content is counted.
        Frames(60);
        Transform bubbleContent = Get<Transform>(m_Animal.ThoughtBubble, "m_ParentObjectInBubble");
        Assert.Equal(1, bubbleContent.childCount);
        Assert.Same(ramp, RampOf(bubbleContent.GetChild(0)));
    }

    [Fact]
    public void Outro_WithAPayoffAnimationButNoClips_EndsOnceTheCongratulationHasPlayed()
    {
        Open("Frog");
        FeedingMinigameOutroController outro = m_View.GetComponent<FeedingMinigameOutroController>();
        // The payoff animation is the animal's own but has an empty clip list, so PlayOutro has no
        // clip to wait for and must end on the congratulation alone.
        outro.PayoffAnimation = m_Animal.Animation;
        outro.PayoffAnimationClips = new List<AnimationClip>();
        bool ended = false;

        outro.PlayOutro(() => ended = true);

        // Until fails the fact if the callback never runs within 3000 frames.
        Until(() => ended);
    }

    private void Open(string animal)
    {
        // Three frames let the view come up; the cast throws if the current view is not a
        // FeedingMinigameView.
        GameplayController.Instance.LoadMinigame("MainScene", animal, true);
        Frames(3);
        m_View = (FeedingMinigameView)CurrentView;
        m_Animal = m_View.GetComponentInChildren<FeedingAnimal>();
        m_Context = m_View.GetComponentInChildren<EatingContext>();
        m_Generator = m_View.GetComponent<FoodGenerator>();
        // Runs for each food the context reports eaten. The food counts as pooled only when its
        // ResourcePool's list holds its object and the generator no longer lists it live, so a
        // report that comes before the food is put back records nothing.
        m_Context.RegisterObserver(new Listener(food =>
        {
            if (Get<List<GameObject>>(food.GetComponentInParent<ResourcePool>(), "m_Pool").Contains(food.gameObject) && !LiveFoods().Contains(food))
            {
                m_Pooled.Add(food);
            }
        }));
    }

    // The shipped configuration with the given keys set otherwise: key, value, key, value...
    private static void Configure(params string[] keysAndValues)
    {
        // Reads the shipped configuration from beside the test binaries and adds each pair as a
        // Value element just before the closing tag. Configure("FeedingMinigameMaxFoodOnScreen",
        // "1") adds a Value with that key and the text 1. An odd argument count fails at
        // keysAndValues[i + 1].
        string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "Configuration.xml"));
        for (int i = 0; i < keysAndValues.Length; i += 2)
        {
            text = text.Replace("</Configuration>", "<Value key=\"" + keysAndValues[i] + "\">" + keysAndValues[i + 1] + "</Value></Configuration>");
        }
        Resources.Add("Data/Configuration", new TextAsset(text));
    }

    private class Listener : IObserver
    {
        private readonly Action<Food> m_OnFoodEaten;

        public Listener(Action<Food> onFoodEaten)
        {
            m_OnFoodEaten = onFoodEaten;
        }

        public void OnNotify(ISubject subject, object args)
        {
            // The args are cast to Food, so any other payload the context notifies with would
            // throw here.
            m_OnFoodEaten((Food)args);
        }
    }

    private List<Food> LiveFoods()
    {
        // Returns a copy, so callers can search or hold it while the generator changes its own
        // list.
        return Get<List<Food>>(m_Generator, "m_FoodList").ToList();
    }

    /// <summary>
    /// Taps the screen point and steps until the eating is over: the ids of the eating states in turn.
    /// </summary>
    private string[] TapAndEat(Vector3 screenPoint, Action<string> onFrame = null)
    {
        List<string> states = new List<string>();
        // The press happens before the first step only; every step after it sets the mouse as
        // released.
        Input.SetMouse(screenPoint, true);
        // At least two frames run, so eating has begun before IsEating is trusted. Stepping then
        // continues while the animal eats, for at most 600 frames.
        for (int frame = 0; frame < 600 && (frame < 2 || m_Context.IsEating); frame++)
        {
            EngineLoop.Step();
            Input.SetMouse(screenPoint, false);
            State state = Get<State>(m_Context, "m_CurrentState");
            // A state id is added only when it differs from the last one recorded, so a state
            // lasting many frames appears once.
            if (state != null && (states.Count == 0 || states[states.Count - 1] != state.StateId))
            {
                states.Add(state.StateId);
            }
            // onFrame sees every frame's state, repeats included.
            if (onFrame != null && state != null)
            {
                onFrame(state.StateId);
            }
        }
        return states.ToArray();
    }

    private List<string> SoundsPlayed()
    {
        // Names every clip assigned to the audio manager's sources, whether or not it is still
        // playing.
        return AudioManager.Instance.GetComponents<AudioSource>().Where(s => s.clip != null).Select(s => s.clip.name).ToList();
    }

    // The ramp on the animal's body group.
    private Texture PartRamp(int group)
    {
        // Reads the first coloured part of the group; the miss fact shows it is null for a group
        // never recoloured.
        return Get<FeedingAnimal.sRendererGroup[]>(m_Animal, "m_RendererGroups")[group].m_ColoredParts[0].material.GetTexture("_RampTex");
    }

    private static Texture RampOf(Transform item)
    {
        return item.GetComponentInChildren<Renderer>().material.GetTexture("_RampTex");
    }

    private static void Until(Func<bool> condition)
    {
        // Checks the condition before each of at most 3000 steps; the final assert fails the fact
        // if it never held.
        for (int frame = 0; frame < 3000 && !condition(); frame++)
        {
            EngineLoop.Step();
        }
        Assert.True(condition());
    }

    // The view prefab: the view with its food generator, eating controller and outro, the eating state
    // machine, the miss zone, the inactivity hint and the colour-change particles.
    private void BuildView()
    {
        FeedingMinigameView view = Prefab("Prefabs/Views/FeedingMinigameView").AddComponent<FeedingMinigameView>();
        view.gameObject.AddComponent<FeedingMinigameOutroController>();
        FoodGenerator generator = view.GetComponent<FoodGenerator>();
        EatingContext context = Add<EatingContext>("EatingContext", view.transform);
        Set(context, "m_FoodGenerator", generator);
        Set(generator, "m_EatingContext", context);

        // The tongue chain runs PREEXTEND, EXTEND, EAT, RETRACT, SWALLOW, FINISHED. For the fish,
        // pre-extend goes to FISH_EXTEND, then FISH_EAT and FISH_RETRACT, rejoining at SWALLOW.
        State<EatingPreExtendState>(context, "PREEXTEND_STATE", "EXTEND_STATE").m_FishNextState = "FISH_EXTEND_STATE";
        State<EatingExtendState>(context, "EXTEND_STATE", "EAT_STATE");
        State<EatingRetractState>(context, "RETRACT_STATE", "SWALLOW_STATE");
        State<EatingSwallowState>(context, "SWALLOW_STATE", "FINISHED_STATE");
        FishExtendState fishExtend = State<FishExtendState>(context, "FISH_EXTEND_STATE", "FISH_EAT_STATE");
        Set(fishExtend, "m_SplashParticleSystem", Add<ParticleSystem>("Splash", fishExtend.transform));
        State<FishRetractState>(context, "FISH_RETRACT_STATE", "SWALLOW_STATE");
        // Both eat states get the hit and miss sounds; the miss fact looks for TongueMiss among
        // the sounds.
        foreach (EatingEatState eat in new EatingEatState[] { State<EatingEatState>(context, "EAT_STATE", "RETRACT_STATE"), State<FishEatState>(context, "FISH_EAT_STATE", "FISH_RETRACT_STATE") })
        {
            Set(eat, "m_TongueHitSFX", Resources.Load<AudioClip>("Audio/SFX/TongueHit"), "m_TongueMissSFX", Resources.Load<AudioClip>("Audio/SFX/TongueMiss"));
        }

        // A 1024 by 768 collider at z 100 catches taps that hit no insect.
        UIButton missZone = Add<UIButton>("TappableMissZone", view.transform, 0, 0, 100);
        missZone.gameObject.AddComponent<BoxCollider>().size = new Vector3(1024, 768, 1);
        ParticleSystem colorChanged = Add<ParticleSystem>("ColorChangedParticles", view.transform);
        colorChanged.gameObject.AddComponent<Renderer>();
        // The eating controller and the view share the one context and generator built here.
        Set(view.GetComponent<EatingController>(), "m_EatingContext", context, "m_FoodGenerator", generator,
            "m_InactivityHint", Add<MoveToTargetHint>("InactivityHint", view.transform), "m_TappableMissZone", missZone);
        Set(view, "m_EatingContext", context, "m_ColorChangedParticleSystem", colorChanged, "m_AmbientFliesSFX", Resources.Load<AudioClip>("Audio/SFX/AmbientFlies"));
    }

    // The scene setup: the tray with three icon slots, the paths the insects fly along (one a row), the
    // food anchors and the bounds.
    private void BuildSceneSetup()
    {
        FeedingMinigameSceneSetup setup = Prefab("Minigames/SceneSetups/FeedingMinigameSceneSetup").AddComponent<FeedingMinigameSceneSetup>();
        // The tray sits at y 330 with slots at x -100, 0 and 100, one per goal, each with its
        // checkmark and particle system.
        FeedingTray tray = Add<FeedingTray>("Tray", setup.transform, 0, 330);
        Transform[] slots = new Transform[3];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = Node("Slot" + i, tray.transform, 100 * i - 100, 0);
        }
        Set(tray, "m_FoodAnchors", slots, "m_Checkmarks", slots.Select(s => Node("Checkmark", s).gameObject).ToArray(),
            "m_ParticleSystems", slots.Select(s => Add<ParticleSystem>("Particles", s)).ToArray(),
            "m_BackgroundContainer", Node("Background", tray.transform).gameObject);
        BezierPath[] paths = new BezierPath[6];
        for (int i = 0; i < paths.Length; i++)
        {
            // Six path rows run from y 260 down to -60 in steps of 64; each curves from x -300
            // through (0, 30) to x 300.
            paths[i] = Add<BezierPath>("Path" + i, setup.transform, 0, 260 - 64 * i);
            paths[i].m_ControlPoints = new[] { new Vector3(-300, 0, 0), new Vector3(0, 30, 0), new Vector3(300, 0, 0) };
        }
        // The food anchors share the path rows at x 480, beyond MaxX at 450; the animal stands at
        // y -250.
        Set(setup, "m_Tray", tray, "m_Paths", paths, "m_MinPositionX", Node("MinX", setup.transform, -450, 0), "m_MaxPositionX", Node("MaxX", setup.transform, 450, 0),
            "m_FoodAnchors", Enumerable.Range(0, 6).Select(i => Node("FoodAnchor" + i, setup.transform, 480, 260 - 64 * i)).ToArray(),
            "m_AnimalAnchor", Node("AnimalAnchor", setup.transform, 0, -250));
    }

    // The animal prefab: its clips, tongue anchors and line, three body groups and the thought bubble.
    private void BuildAnimal(string name, GameEnums.eAnimal type)
    {
        FeedingAnimal animal = Prefab("Minigames/Feeding/Animals/" + name).AddComponent<FeedingAnimal>();
        Transform root = animal.transform;
        // Clip names and lengths come in pairs; Payoff, at one second, is also the animal's only
        // payoff clip.
        Animation animation = Clips(animal.gameObject, "PreExtend", 0.2f, "MouthOpened", 0.2f, "Swallow", 0.3f, "Idle", 2f, "Payoff", 1f);
        FeedingAnimal.sRendererGroup[] groups = new FeedingAnimal.sRendererGroup[3];
        for (int i = 0; i < groups.Length; i++)
        {
            Renderer part = Add<Renderer>("Part" + i, root, 60 * i - 60, 0);
            part.gameObject.AddComponent<BudgeSprite>();
            // Three body groups at x -60, 0 and 60, each a single part that starts grey with no
            // outlines; PartRamp reads group i's part.
            groups[i].m_InitialColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            groups[i].m_ColoredParts = new[] { part };
            groups[i].m_Outlines = new Renderer[0];
            groups[i].m_ParticleSystemAnchor = part.transform;
        }
        // The bubble starts inactive at (200, 250); its Explode clip, at 1.5, is the one a fact
        // shortens on the prefab.
        ThoughtBubble bubble = Add<ThoughtBubble>("ThoughtBubble", root, 200, 250);
        Set(bubble, "m_ParentObjectInBubble", Node("Content", bubble.transform), "m_Animation", Clips(bubble.gameObject, "Appear", 0.3f, "Explode", 1.5f),
            "m_AppearAnimationName", "Appear", "m_ExplodeAnimationName", "Explode");
        bubble.gameObject.SetActive(false);
        LineRenderer tongue = Add<LineRenderer>("Tongue", root);
        tongue.gameObject.SetActive(false);
        // The tongue base and tip both sit at (0, 50), and the missed-tap anchor at (0, 300).
        Transform tip = Node("TongueTip", root, 0, 50);

        Set(animal, "m_Type", type, "m_Animation", animation, "m_PayoffAnimationClips", new List<AnimationClip> { animation.GetClip("Payoff") },
            "m_PreExtendAnimationName", "PreExtend", "m_MouthOpenedAnimationName", "MouthOpened", "m_SwallowAnimationName", "Swallow", "m_IdleAnimationName", "Idle",
            "m_TongueBaseAnchor", Node("TongueBase", root, 0, 50), "m_TongueTipAnchor", tip, "m_LineRendererTipTransform", Node("TipEnd", tip),
            "m_MissedTapAnchor", Node("MissedTap", root, 0, 300), "m_TongueLineRenderer", tongue, "m_RendererGroups", groups, "m_ThoughtBubble", bubble);
    }

    // A food prefab, at the path the minigame loads the data's food names from.
    private void BuildFood(string name)
    {
        Food food = Prefab("Minigames/Feeding/Food/" + name).AddComponent<Food>();
        food.gameObject.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
        // The food type is parsed from the prefab name, so each name in FOODS must be an eFoodType
        // member or Enum.Parse throws.
        Set(food, "m_FoodType", Enum.Parse(typeof(Food.eFoodType), name), "m_ColorRamps", m_Ramps,
            "m_RenderersToTint", new[] { Add<Renderer>("Body", food.transform) }, "m_TrayIconOutline", Add<BudgeSprite>("Outline", food.transform));
    }

    private static T State<T>(EatingContext context, string id, string next) where T : EatingState
    {
        // Each state gets its own id and the id of the state after it; these ids are what
        // TapAndEat records.
        T state = Add<T>(id, context.transform);
        state.m_EatingStateId = id;
        state.m_NextState = next;
        return state;
    }

    private static Animation Clips(GameObject owner, params object[] namesAndLengths)
    {
        Animation animation = owner.AddComponent<Animation>();
        for (int i = 0; i < namesAndLengths.Length; i += 2)
        {
            // Lengths must be passed as float literals, because an int or double boxed in the
            // array fails the float unboxing with InvalidCastException.
            animation.AddClip(new AnimationClip { name = (string)namesAndLengths[i], length = (float)namesAndLengths[i + 1] }, (string)namesAndLengths[i]);
        }
        return animation;
    }

    private static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Node(name, parent, x, y, z).gameObject.AddComponent<T>();
    }

    private static Transform Node(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        Transform node = new GameObject(name).transform;
        // Parented without keeping world position, so x, y and z are local to the parent.
        node.SetParent(parent, false);
        node.localPosition = new Vector3(x, y, z);
        return node;
    }

    // Sets serialized fields by name, as the inspector does: name, value, name, value...
    private static void Set(object target, params object[] namesAndValues)
    {
        // Pairs are passed one at a time to GameTest.Set; an odd count fails at the missing value.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            GameTest.Set(target, (string)namesAndValues[i], namesAndValues[i + 1]);
        }
    }

}
