/*
 * Boots the game through GameStart and drives the CustomVOController singleton that boot leaves
 * behind. Each test feeds lines to PlayVO and advances time with EngineLoop.Run, Frames or Run. It
 * then checks which clip the voice source plays, the ordering and callbacks of queued, dropped and
 * forced lines, and where the narrator window sits. The narrator tests build the prefab before
 * booting.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Voice-over lines played through VOController as the game boots it (GameStart installs the CustomVOController),
/// heard on the AudioManager's voice source; and the narrator window built as its prefab would be.
/// </summary>
public class VoiceOverTests : GameTest
{
    /// <summary>
    /// Positions given to the prefab's Shown and Hidden anchors; the narrator's transform is
    /// compared against them.
    /// </summary>
    private static readonly Vector3 SHOWN = new Vector3(-400, -300, 0);
    private static readonly Vector3 HIDDEN = new Vector3(-600, -500, 0);

    // The narrator prefab: the window, its animated narrator with the clips it plays, and the bottom-left anchors.
    private void NarratorPrefab()
    {
        GameObject prefab = Prefab("Prefabs/VOController/VOAnimation");
        CustomVOAnimation window = prefab.AddComponent<CustomVOAnimation>();
        Animation animation = Add<Animation>(prefab, "Narrator");
        // Each clip lasts 0.25 s; Start_talking, Talking_Cycle and Idle are the clips the
        // assertions below observe.
        foreach (string clip in new[] { "Start_talking", "Talking_Cycle", "Talking_end", "Idle" })
        {
            animation.AddClip(new AnimationClip { name = clip, length = 0.25f }, clip);
        }
        TipMiniGameAnchor anchor = new TipMiniGameAnchor
        {
            m_VOAnchorPosition = GameEnums.VOAnchorPositions.BOTTOM_LEFT,
            m_OpenedMiniGameTipAnchor = Child(prefab, "Shown", SHOWN).transform,
            m_ClosedMiniGameTipAnchor = Child(prefab, "Hidden", HIDDEN).transform,
        };
        // Private fields are written by name. The same anchor fills both the tablet and the phone
        // lists, so either list yields these two positions.
        Set(window, "m_AssetAnimation", animation);
        Set(window, "m_HiddenAnchor", anchor.m_ClosedMiniGameTipAnchor);
        Set(window, "m_DisplayedAnchor", anchor.m_OpenedMiniGameTipAnchor);
        Set(window, "m_TipHintTabletAnchors", new[] { anchor });
        Set(window, "m_TipHintPhoneAnchors", new[] { anchor });
    }

    private static CustomVOController Boot()
    {
        new GameObject("GameStart").AddComponent<GameStart>();
        Frames(2);
        // Fails unless boot installed exactly a CustomVOController as VOController.Instance.
        return Assert.IsType<CustomVOController>(VOController.Instance);
    }

    private static VOController.sVOInfo Line(string path, bool isQueued = true, bool isForced = false)
    {
        return new VOController.sVOInfo(path, isQueued, isForced);
    }

    // The line on the AudioManager's voice source (its first source), null when silent.
    private static string Heard()
    {
        AudioSource voice = AudioManager.Instance.GetComponents<AudioSource>()[0];
        return voice.isPlaying ? voice.clip.name : null;
    }

    [Fact]
    public void QueuedLine_FollowsAfterTheGap_UnqueuedLineWhileBusy_IsDroppedAndCallsBackAtOnce()
    {
        VOController vo = Boot();
        int queuedEnded = 0;
        int dropped = 0;

        vo.PlayVO(Line("LineA"));
        vo.PlayVO(Line("LineB"), () => queuedEnded++);
        // LineC is not queued and LineA is still playing, so LineC never plays and its callback
        // has already run once before any time passes.
        vo.PlayVO(Line("LineC", false), () => dropped++);
        Assert.Equal("LineA", Heard());
        Assert.Equal(1, dropped);

        // After 1.05 s LineA has ended but LineB has not begun; by 1.15 s it has, so queued lines
        // wait for a gap.
        EngineLoop.Run(1.05f);
        Assert.Null(Heard());
        EngineLoop.Run(0.1f);
        Assert.Equal("LineB", Heard());
        // The callback for LineB waits until LineB ends rather than firing when it starts.
        Assert.Equal(0, queuedEnded);

        EngineLoop.Run(1.1f);
        Assert.Null(Heard());
        Assert.Equal(1, queuedEnded);
        Assert.Equal(1, dropped);
    }

    [Fact]
    public void QueuedLines_WaitForTheNarratorsStartTransition_AndAllPlayInOrder()
    {
        NarratorPrefab();
        VOController vo = Boot();
        // One second lets the narrator settle before lines arrive.
        EngineLoop.Run(1f);

        foreach (string line in new[] { "LineA", "LineB", "LineC", "LineD" })
        {
            vo.PlayVO(Line(line));
        }
        // All four lines must be heard, in the order they were queued, within 8 s.
        Run(8f);
        Assert.Equal(new[] { "LineA", "LineB", "LineC", "LineD" }, m_Played);
    }

    [Fact]
    public void ForcedLine_InterruptsTheCurrentOne_AndClearsTheQueue()
    {
        VOController vo = Boot();
        int forcedEnded = 0;

        vo.PlayVO(Line("LineA"));
        EngineLoop.Run(0.5f);
        vo.PlayVO(Line("LineB"));
        // The forced line cuts LineA off at once and discards the queued LineB.
        vo.PlayVO(Line("LineC", false, true), () => forcedEnded++);
        Assert.Equal("LineC", Heard());
        Assert.Empty(vo.QueuedVOs);

        EngineLoop.Run(2f);
        Assert.Null(Heard());
        Assert.Equal(1, forcedEnded);
    }

    [Fact]
    public void Narrator_ShowsWhileALinePlays_HidesAfterIt_ButStaysOnTheMainMenu()
    {
        NarratorPrefab();
        VOController vo = Boot();
        CustomVOAnimation window = ((CustomVOController)vo).CustomVOAnimation;
        Animation narrator = window.GetComponentInChildren<Animation>();
        EngineLoop.Run(1f);
        Assert.Equal(SHOWN, narrator.transform.position);

        // Leaving the main menu for a popup lets the narrator hide once a line ends.
        FlowManager.Instance.TriggerAction("GO_TO_MESSAGE_BOX_POPUP");
        Frames(2);
        vo.PlayVO(Line("LineA"));
        // Nothing plays yet; the line starts only after about 0.3 s of the narrator's start
        // transition.
        Assert.Null(Heard());
        EngineLoop.Run(0.3f);
        Assert.Equal("LineA", Heard());
        Assert.True(narrator.IsPlaying("Talking_Cycle"));
        Assert.False(window.IsHidden);

        EngineLoop.Run(1.5f);
        Assert.Null(Heard());
        Assert.True(window.IsHidden);
        Assert.Equal(HIDDEN, narrator.transform.position);

        // Back on MAIN_MENU the narrator stays shown after the line and returns to Idle.
        FlowManager.Instance.TriggerAction("OK");
        Frames(2);
        Assert.Equal("MAIN_MENU", CurrentView.Key);
        vo.PlayVO(Line("LineB"));
        EngineLoop.Run(0.6f);
        Assert.Equal("LineB", Heard());
        Assert.Equal(SHOWN, narrator.transform.position);

        EngineLoop.Run(1.5f);
        Assert.Null(Heard());
        Assert.False(window.IsHidden);
        Assert.Equal(SHOWN, narrator.transform.position);
        Assert.True(narrator.IsPlaying("Idle"));
    }
}
