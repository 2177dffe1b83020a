/*
 * Plays voice-over lines through a single lazily created controller object, optionally showing an
 * animated panel while they play. PlayVO either starts a line at once or appends it to a pending
 * list; PlayQueuedVO marks the controller busy and, when a panel exists, waits for the panel's
 * transition before OnPlayVO asks the audio manager to play the sound. While the game is in the
 * foreground, Update checks every frame. Once the sound and any panel transition are done, it
 * starts the next pending line after a short countdown. With nothing pending, it stops the panel
 * animation, frees the controller and runs the next stored callback, then the all-ended callback
 * if no callbacks remain.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VOController : MonoBehaviour
{
    /// <summary>
    /// Seconds Update waits between one line finishing and the next pending line starting; m_Delay
    /// is reset to this after each start.
    /// </summary>
    protected const float DELAY_BETWEEN_VOS = 0.1f;
    protected const string WINDOW_ANIMATION_PREFAB_PATH = "Prefabs/VOController/VOAnimation";

    /// <summary>
    /// The constructor reads Instance, so building a value creates the controller if none exists.
    /// The prefix is added at construction, so later prefix changes don't affect existing values:
    /// prefix "A/" and path "x" give "A/x".
    /// </summary>
    public struct sVOInfo
    {
        public string m_VOPath;
        /// <summary>
        /// Handed to PlayAnimation; the constructor leaves it empty.
        /// </summary>
        public string m_AnimationName;
        public bool m_IsQueued;
        public bool m_IsForced;
        public float m_PromptTime;

        public sVOInfo(string voPath, bool isQueued = true, bool isForced = false)
        {
            if (!string.IsNullOrEmpty(VOController.Instance.m_CustomVOPathPrefix))
            {
                m_VOPath = VOController.Instance.m_CustomVOPathPrefix + voPath;
            }
            else
            {
                m_VOPath = voPath;
            }

            m_IsQueued = isQueued;
            m_IsForced = isForced;
            m_PromptTime = 0f;
            m_AnimationName = string.Empty;
        }
    }

    public delegate void OnQueuedVOEnded();
    public delegate void OnAllVOEnded();

    protected VOAnimation m_VOAnimation = null;
    /// <summary>
    /// True while the panel is shown, set by CreateWindow and cleared by RemoveWindow;
    /// StopAnimation is only called while it holds.
    /// </summary>
    protected bool m_IsActive = false;
    private static VOController m_Instance = null;
    private bool m_IsVOPlaying = false;
    /// <summary>
    /// Set by RemoveWindow; blocks CreateWindow until it is called with forceOpen.
    /// </summary>
    private bool m_StayHidden = false;
    private bool m_GameIsInBackground = false;
    /// <summary>
    /// Invoked by Update and StopVO whenever the callback queue ends up empty, including a StopVO
    /// call made while nothing was playing.
    /// </summary>
    public static OnAllVOEnded m_OnAllVOEnded = null;
    protected float m_Delay = DELAY_BETWEEN_VOS;
    protected string m_CustomVOPathPrefix = string.Empty;
    /// <summary>
    /// FIFO of completion callbacks; one is dequeued each time the pending list empties or StopVO
    /// runs.
    /// </summary>
    protected Queue<OnQueuedVOEnded> m_OnQueuedVOsEnded = new Queue<OnQueuedVOEnded>();
    private List<sVOInfo> m_QueuedVOs = new List<sVOInfo>();
    /// <summary>
    /// False from the moment a line starts until Update finds everything finished or StopVO resets
    /// it; PlayVO uses it to choose between playing at once and queueing.
    /// </summary>
    private bool m_CanPlayVO = true;
    /// <summary>
    /// Carries the path from PlayQueuedVO to OnPlayVO, which may run frames later when the
    /// transition ends.
    /// </summary>
    private string m_VOPathToPlay = string.Empty;

    public static bool IsInstanceNull
    {
        get { return (m_Instance == null); }
    }
    public bool CanPlayVO
    {
        get { return m_CanPlayVO; }
    }
    public bool IsVOPlaying
    {
        get { return m_IsVOPlaying; }
    }
    public string CustomVOPathPrefix
    {
        get { return m_CustomVOPathPrefix; }
        set { m_CustomVOPathPrefix = value; }
    }
    public bool IsVOEnabled
    {
        get { return AudioManager.Instance.IsVOEnabled; }
    }
    /// <summary>
    /// Returns the live list, so changes made by callers alter what Update plays next.
    /// </summary>
    public List<sVOInfo> QueuedVOs
    {
        get { return m_QueuedVOs; }
    }
    public OnQueuedVOEnded NextQueuedVOCallback
    {
        get { return ((m_OnQueuedVOsEnded != null) && (m_OnQueuedVOsEnded.Count > 0)) ? m_OnQueuedVOsEnded.Peek() : null; }
    }

    /// <summary>
    /// The first access builds a plain VOController; call Initialize with a subclass before that to
    /// use the subclass. Initialize replaces m_Instance unconditionally, so a second call makes
    /// another object.
    /// </summary>
    public static VOController Instance
    {
        get
        {
            if (m_Instance == null)
                Initialize<VOController>();

            return m_Instance;
        }
    }

    protected virtual void Awake()
    {

    }

    /// <summary>
    /// While paused, Update does nothing, so the countdown and callbacks freeze.
    /// </summary>
    protected void OnApplicationPause(bool paused)
    {
        m_GameIsInBackground = paused;
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if (!m_GameIsInBackground)
        {
            if (!m_CanPlayVO)
            {
                //Only stop VO Controller when both VO and SFX are finished
                if (m_IsVOPlaying || m_QueuedVOs.Count > 0)
                {
                    if (!AudioManager.Instance.IsVOSFXPlaying())
                    {
                        // The sound only starts after the transition, so a line still in
                        // transition is not finished yet.
                        if (m_VOAnimation == null || !m_VOAnimation.IsTransiting)
                        {
                            // Cleared while waiting between lines; OnPlayVO sets it again once the
                            // next line starts.
                            m_IsVOPlaying = false;

                            if (m_QueuedVOs.Count > 0)
                            {
                                // At 60 frames per second each frame takes about 0.0167 from the
                                // 0.1 delay, so the next line starts after about six frames.
                                if (m_Delay <= 0)
                                {
                                    PlayQueuedVO(m_QueuedVOs[0]);
                                    m_QueuedVOs.RemoveAt(0);
                                    m_Delay = DELAY_BETWEEN_VOS;
                                }
                                else
                                {
                                    m_Delay -= Time.deltaTime;
                                }
                            }
                            else
                            {
                                if (m_IsActive && m_VOAnimation != null)
                                {
                                    m_VOAnimation.StopAnimation();
                                }

                                // The controller is freed before the callback runs, so a PlayVO
                                // call made inside the callback plays at once instead of queueing.
                                m_CanPlayVO = true;

                                if (m_OnQueuedVOsEnded != null && m_OnQueuedVOsEnded.Count > 0)
                                {
                                    m_OnQueuedVOsEnded.Dequeue()();
                                }

                                if (m_OnQueuedVOsEnded != null && m_OnQueuedVOsEnded.Count == 0 && m_OnAllVOEnded != null)
                                {
                                    m_OnAllVOEnded();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public static void Initialize<T>() where T : VOController
    {
        m_Instance = new GameObject("VOController").AddComponent<T>();
    }

    /// <summary>
    /// Does nothing while hidden by RemoveWindow with stayHidden, while already shown, or while VO
    /// is disabled. The prefab is loaded once and then reused; if it is missing, m_IsActive stays
    /// false. On reuse, the hiding handler that RemoveWindow subscribed is removed.
    /// </summary>
    public void CreateWindow(bool forceOpen = false)
    {
        if (forceOpen)
        {
            m_StayHidden = false;
        }

        if (!m_StayHidden && !m_IsActive && IsVOEnabled)
        {
            if (m_VOAnimation == null)
            {
                GameObject goAnim = Resources.Load(WINDOW_ANIMATION_PREFAB_PATH) as GameObject;

                if (goAnim != null)
                {
                    m_VOAnimation = Instantiate(goAnim).GetComponent<VOAnimation>();
                    m_VOAnimation.transform.parent = transform; // Attach in case on Editor tests
                }
            }
            else
            {
                m_VOAnimation.m_OnHidingEnded -= OnHidingEnded;
            }

            if (m_VOAnimation != null)
            {
                m_IsActive = true;
                m_VOAnimation.m_OnDisplayingEnded += OnDisplayingEnded;
                m_VOAnimation.Display();
            }
        }
    }

    /// <summary>
    /// Stops all lines first, which runs the next stored callback and discards the rest, then hides
    /// the panel. stayHidden is stored even when no panel is shown.
    /// </summary>
    public void RemoveWindow(bool useHideTransition, bool stayHidden = false)
    {
        m_StayHidden = stayHidden;

        StopVO(false, true);

        if (m_IsActive && m_VOAnimation != null)
        {
            m_VOAnimation.m_OnDisplayingEnded -= OnDisplayingEnded;
            m_IsActive = false;
            m_VOAnimation.m_OnHidingEnded += OnHidingEnded;
            m_VOAnimation.Hide(useHideTransition, true);
        }
    }

    virtual public void PlayVO(sVOInfo vo, OnQueuedVOEnded onQueuedVOsEndedCallback = null, bool clearCallbacks = true)
    {
        bool accepted = false;

        // A forced line, or any line while idle, drops the pending queue and starts at once. A
        // non-forced, non-queued line arriving while busy is dropped, and its callback runs
        // immediately.
        if (vo.m_IsForced || (m_CanPlayVO))
        {
            accepted = true;
            m_QueuedVOs.Clear();
            PlayQueuedVO(vo);
        }
        else if (vo.m_IsQueued)
        {
            accepted = true;
            m_QueuedVOs.Add(vo);
        }

        if (accepted)
        {
            // By default, callbacks of earlier lines are discarded even when the new line is only
            // queued. For example, with A playing with callback cA and B queued with cB, only cB
            // runs when the list empties. With clearCallbacks false, callbacks pile up and each
            // needs its own completion.
            if (clearCallbacks)
            {
                ClearCallbacks();
            }

            if (onQueuedVOsEndedCallback != null)
            {
                m_OnQueuedVOsEnded.Enqueue(onQueuedVOsEndedCallback);
            }
        }
        else if (onQueuedVOsEndedCallback != null)
        {
            onQueuedVOsEndedCallback();
        }
    }

    public void ClearCallbacks()
    {
        m_OnQueuedVOsEnded.Clear();
    }

    /// <summary>
    /// Returns to idle at once and stops the sound and animation. ignoreCallbacks skips running the
    /// next callback. clearCallbacks discards the others only when some were stored.
    /// </summary>
    public void StopVO(bool ignoreCallbacks = false, bool clearCallbacks = true)
    {
        m_QueuedVOs.Clear();
        m_CanPlayVO = true;
        m_IsVOPlaying = false;
        m_VOPathToPlay = string.Empty;

        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopVOSFX();
        }

        if (m_IsActive && m_VOAnimation != null)
        {
            m_VOAnimation.StopAnimation();
        }

        if (m_OnQueuedVOsEnded != null && m_OnQueuedVOsEnded.Count > 0)
        {
            if (!ignoreCallbacks)
            {
                m_OnQueuedVOsEnded.Dequeue()();
            }

            if (clearCallbacks)
            {
                ClearCallbacks();
            }
        }

        if (m_OnQueuedVOsEnded != null && m_OnQueuedVOsEnded.Count == 0 && m_OnAllVOEnded != null)
        {
            m_OnAllVOEnded();
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, giving an index from 0 to Length-1; an
    /// empty array makes the index access throw. PlayVO's defaults apply, so stored callbacks are
    /// cleared.
    /// </summary>
    public void PlayRandomVO(params sVOInfo[] voList)
    {
        PlayVO(voList[UnityEngine.Random.Range(0, voList.Length)]);
    }

    public void PlayRandomVO(List<sVOInfo> voList)
    {
        PlayVO(voList[UnityEngine.Random.Range(0, voList.Count)]);
    }

    /// <summary>
    /// Removes itself so each subscription fires once; an override that skips the base call leaves
    /// it subscribed.
    /// </summary>
    virtual protected void OnDisplayingEnded()
    {
        m_VOAnimation.m_OnDisplayingEnded -= OnDisplayingEnded;
    }

    virtual protected void OnHidingEnded()
    {
        m_VOAnimation.m_OnHidingEnded -= OnHidingEnded;
    }

    private void PlayQueuedVO(sVOInfo queuedVO)
    {
        // Marked busy before the sound starts, so PlayVO queues further lines in the meantime.
        m_CanPlayVO = false;
        m_VOPathToPlay = queuedVO.m_VOPath;

        if (m_VOAnimation != null)
        {
            // The sound is deferred until the panel's transition ends. OnPlayVO unsubscribes
            // itself afterwards, so each transition starts at most one line; a subscription left by
            // a line still waiting for its transition is dropped first.
            m_VOAnimation.m_OnTransitionEnded -= OnPlayVO;
            m_VOAnimation.m_OnTransitionEnded += OnPlayVO;
            m_VOAnimation.PlayAnimation(queuedVO.m_AnimationName);
        }
        else
        {
            OnPlayVO();
        }
    }

    private void OnPlayVO()
    {
        // A waiting line counts as playing even when it makes no sound (an empty path or no audio
        // manager), so Update still finishes it and runs its callbacks.
        if (!m_CanPlayVO)
        {
            m_IsVOPlaying = true;
        }
        if (!AudioManager.IsInstanceNull)
        {
            if (!string.IsNullOrEmpty(m_VOPathToPlay))
            {
                // Checked at play time; with VO disabled, Update still finishes the line and runs
                // its callbacks.
                if (IsVOEnabled)
                {
                    AudioManager.Instance.PlayVOSFX(m_VOPathToPlay);
                }
            }
        }

        if (m_VOAnimation != null)
        {
            m_VOAnimation.m_OnTransitionEnded -= OnPlayVO;
        }
    }
}
