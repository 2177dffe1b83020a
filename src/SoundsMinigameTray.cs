/// <summary>
/// A count that only rises: a higher value calls OnItemFound with value minus one as the previous
/// count, and a lower or equal value is ignored.
/// </summary>
public class SoundsMinigameTray : SearchCountTray
{
	public int CorrectSelectionCount
	{
		get { return m_NbItemsFound; }
		set { SetCorrectSelectionCount(value); }
	}

	void SetCorrectSelectionCount(int value)
	{
		if (value > m_NbItemsFound)
		{
			int previousNbItemsFound = value - 1;
			OnItemFound(null, previousNbItemsFound);
		}
	}
}
