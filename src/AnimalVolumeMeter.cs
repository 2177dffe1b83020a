/// <summary>
/// Volume meter to handle animal color changing + animations.
/// </summary>
public class AnimalVolumeMeter : GenericVolumeMeter
{
	protected const float VOLUME_THRESHOLD = 0.1f;

	protected SoundRecordingAnimal m_Animal;

	public SoundRecordingAnimal Animal
	{
		set
		{
			this.m_Animal = value;
		}
	}

	public override void UpdateMeter(float volume) 
	{
		// Colors change only while recording; outside recording the meter leaves the animal's
		// state unchanged.
		if (this.m_Animal.Microphone.IsRecording)
		{
			// Volume must exceed 0.1; exactly 0.1 stops the colors.
			if (volume > VOLUME_THRESHOLD)
			{
				this.m_Animal.StartChangingColors();
			}
			else
			{
				this.m_Animal.StopChangingColors();
			}
		}
	}
}
