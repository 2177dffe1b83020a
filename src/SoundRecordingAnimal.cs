/*
 * Minigame animal that hands its volume meter to whichever microphone is assigned, and cycles its
 * ramp texture hue with a timer that restarts itself when done. StartChangingColors and
 * StopChangingColors resume and pause that timer. Init must supply the animal before the timer
 * runs, because each timer update reads it.
 */
using UnityEngine;

[RequireComponent(typeof(AnimalVolumeMeter))]
public class SoundRecordingAnimal : MinigameAnimal
{
    // Color
    protected const float COLOR_SWITCH_TIME = 2f;

    protected SoundsMinigameAnimal m_Animal;
    protected GenericMicrophone m_Microphone;
    protected AnimalVolumeMeter m_VolumeMeter;
    protected Timer m_ColorTimer = new Timer(COLOR_SWITCH_TIME);
    protected float m_ColorRampSpeed = 1;

    public GenericMicrophone Microphone
    {
        get { return m_Microphone; }
        set
        {
            m_Microphone = value;
            // From here on the microphone drives this animal's meter directly.
            m_Microphone.m_VolumeMeter = m_VolumeMeter;
        }
    }

    public SoundsMinigameAnimal Animal
    {
        get { return m_Animal; }
    }

    public float ColorRampSpeed
    {
        set { m_ColorRampSpeed = value; }
    }

    // Initialization
    protected override void Awake()
    {
        base.Awake();
        m_VolumeMeter = GetComponent<AnimalVolumeMeter>();
        m_VolumeMeter.Animal = this;

        // The timer follows the global pause state on its own.
        m_ColorTimer.IsHandlingPauseManager = true;
        m_ColorTimer.m_OnDone += OnColorTimerDone;
        m_ColorTimer.m_OnUpdate += OnColorTimerUpdate;
    }

    // Update for both scenes
    protected override void Update()
    {
        base.Update();
        m_ColorTimer.Update();
    }

    public void StartChangingColors()
    {
        m_ColorTimer.Resume();
    }

    public void StopChangingColors()
    {
        m_ColorTimer.Pause();
    }

    public void Init(SoundsMinigameAnimal animal)
    {
        m_Animal = animal;
    }

    // Record scene

    protected void OnColorTimerUpdate()
    {
        // The hue advances by ColorRampSpeed per timer cycle from the animal's starting hue,
        // wrapped into 0..1. Example: ratio 0.5, speed 1 and initial 0.8 give 1.3, which wraps to
        // 0.3.
        float hue = Mathf.Repeat(m_ColorTimer.Ratio * m_ColorRampSpeed + m_Animal.InitialColorRampHueValue, 1.0f);
        m_Animal.SetRampTextureHue(hue);
    }

    protected void OnColorTimerDone()
    {
        m_ColorTimer.Start();
    }
}
