/*
 * Exercises three parts of the game's framework without any minigame loaded. Sequence XML goes
 * through GameplayManager's private ToSecurityElement into SequenceData, whose minigame entries
 * must come out as the right data classes. LogState, a State added as a child of a Context, writes
 * each call to a shared list to show when the context switches. Tick steps the engine and a Timer
 * together to show that a pause holds the timer back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's own framework: sequence and minigame XML, the state machine's switching rule, and Timer.
/// </summary>
public class CoreTests : GameTest
{
    // Builds the SequenceData the way GameplayManager does from its data file: XML to SecurityElement
    // through the game's own conversion.
    private static SequenceData Sequence(string xml)
    {
        // The conversion is private and static, so it is reached by reflection. Its result is cast
        // to the SecurityElement that SequenceData's constructor takes.
        MethodInfo convert = typeof(GameplayManager).GetMethod("ToSecurityElement", BindingFlags.NonPublic | BindingFlags.Static);
        return new SequenceData((SecurityElement)convert.Invoke(null, new object[] { XElement.Parse(xml) }));
    }

    [Fact]
    public void Sequence_BuildsTheDataClassOfEachMinigameType_AndPlainDataForAnUnknownType()
    {
        SequenceData sequence = Sequence(
            "<Sequence id='Chameleon' sequenceType='Camouflage'>" +
            "  <Minigame index='0' minigameType='ColoringMinigame' item='Chameleon' isPopup='false'/>" +
            "  <Minigame index='1' minigameType='FeedingMinigame' item='Anteater' isPopup='false'>" +
            "    <FoodPrefab name='Ant'/><FoodPrefab/><FoodPrefab name='Termite'/>" +
            "    <VoiceOvers><Intro path='Feeding_Instructions'/></VoiceOvers>" +
            "  </Minigame>" +
            "  <Minigame index='2' minigameType='CamouflageMinigame' item='Chameleon' isPopup='true' itemQuantity='5'/>" +
            "  <Minigame index='3' minigameType='SoundRecording' item='Cobra' isPopup='false' background='Backgrounds/Cobra'/>" +
            "</Sequence>");

        Assert.Equal("Chameleon", sequence.ID);
        Assert.Equal(SequenceData.eSequenceType.Camouflage, sequence.SequenceType);
        Assert.Equal(4, sequence.NumberOfMinigames);

        Assert.IsType<ColoringMinigameData>(sequence.Minigames[0]);

        FeedingMinigameData feeding = Assert.IsType<FeedingMinigameData>(sequence.Minigames[1]);
        // The FoodPrefab with no name is left out, so only Ant and Termite remain, in that order.
        Assert.Equal(new[] { "Ant", "Termite" }, feeding.FoodPrefabs);
        Assert.Equal(new[] { "Feeding_Instructions" }, feeding.IntroVOs);

        CamouflageMinigameData camouflage = Assert.IsType<CamouflageMinigameData>(sequence.Minigames[2]);
        Assert.Equal(5, camouflage.ItemQuantity);
        Assert.True(camouflage.IsPopup);

        // SoundRecording gets no data class of its own, so it comes back as plain MinigameData. It
        // still holds its index, its animal (the item 'Cobra' mapped to COBRA) and its background.
        MinigameData recording = Assert.IsType<MinigameData>(sequence.Minigames[3]);
        Assert.Equal(3, recording.Index);
        Assert.Equal(GameEnums.eAnimal.COBRA, recording.AnimalType);
        Assert.Equal("Backgrounds/Cobra", recording.Background);
    }

    [Fact]
    public void Sequence_WithASequenceTypeOutsideTheEnum_Throws()
    {
        // "Drawing" is not a member of the sequence-type enum, and building the sequence throws
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => Sequence("<Sequence id='Owl' sequenceType='Drawing'/>"));
    }

    // A state that records its calls in a shared log, is done at its first update and then names
    // whatever m_Next holds.
    private class LogState : State
    {
        public List<string> m_Log;
        public string m_Next;

        /// <summary>
        /// Write-only, so AddState can set the id that StateId holds.
        /// </summary>
        public string Id
        {
            set { StateId = value; }
        }

        public override void OnBegin()
        {
            base.OnBegin();
            m_Log.Add(StateId + ".Begin");
        }

        public override void OnEnd()
        {
            m_Log.Add(StateId + ".End");
        }

        public override void UpdateState()
        {
            m_Log.Add(StateId + ".Update");
            // The state is done on every update, so whether the context moves on rests only on
            // GetNextStateId.
            m_IsDone = true;
        }

        public override string GetNextStateId()
        {
            return m_Next;
        }
    }

    [Fact]
    public void Context_SwitchesStatesOnlyWhenTheDoneStateNamesTheNext()
    {
        List<string> log = new List<string>();
        Context context = new GameObject("Context").AddComponent<Context>();
        LogState a = AddState(context, "A", log);
        AddState(context, "B", log);

        // With m_Next null, A stays current although it is done. Two frames give one Begin and two
        // Updates, with no End.
        context.SetCurrentState("A");
        Frames(2);
        Assert.Equal(new[] { "A.Begin", "A.Update", "A.Update" }, log);

        a.m_Next = "B";
        Frames(2);
        // Once m_Next names B, A updates once more and then ends before B begins and updates. A's
        // End comes before B's Begin.
        Assert.Equal(new[] { "A.Begin", "A.Update", "A.Update", "A.Update", "A.End", "B.Begin", "B.Update" }, log);
    }

    private static LogState AddState(Context context, string id, List<string> log)
    {
        GameObject stateObject = new GameObject(id);
        // States live as children of the context's object; SetCurrentState then names one by the
        // id set here.
        stateObject.transform.parent = context.transform;
        LogState state = stateObject.AddComponent<LogState>();
        state.Id = id;
        state.m_Log = log;
        return state;
    }

    [Fact]
    public void Timer_CallsOnDoneOnceItsTimeHasPassed_AndNotWhilePaused()
    {
        int done = 0;
        Timer timer = new Timer(0.5f);
        timer.IsHandlingPauseManager = true;
        timer.m_OnDone = () => done++;
        timer.Start();

        // The counts bracket 0.5 seconds: 15 plus 12 unpaused ticks leave the timer short and 6
        // more pass it. The 60 paused ticks in between must therefore add nothing.
        Tick(timer, 15);
        PauseManager.Instance.IsPaused = true;
        Tick(timer, 60);
        Assert.Equal(0, done);

        PauseManager.Instance.IsPaused = false;
        Tick(timer, 12);
        Assert.Equal(0, done);
        Tick(timer, 6);
        Assert.Equal(1, done);
        // Sixty more ticks after the timer fires leave the count at 1, so OnDone runs once.
        Tick(timer, 60);
        Assert.Equal(1, done);
    }

    // The timer's owner ticks it from its Update, once a frame.
    private static void Tick(Timer timer, int frames)
    {
        // Each tick steps the engine first and then calls Update, so every Update comes after a
        // new frame.
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step();
            timer.Update();
        }
    }
}
