using System;
using UnityEngine;

/// <summary>
/// The end of a minigame, on the minigame view's object: the view starts it with PlayOutro once
/// its payoff animation is done and goes on when the outro calls EndOutroSequence. By default the
/// outro is a congratulation line.
/// </summary>
public class OutroController : MonoBehaviour
{
    private Action m_OnOutroEnded;

    public void PlayOutro(Action onOutroEnded)
    {
        m_OnOutroEnded = onOutroEnded;
        MainOutroSequence();
    }

    protected virtual void MainOutroSequence()
    {
        PlayOutroVOs(EndOutroSequence);
    }

    /// <summary>
    /// Plays a random congratulation line; onDone runs once it has played.
    /// </summary>
    protected void PlayOutroVOs(VOController.OnQueuedVOEnded onDone)
    {
        int index = UnityEngine.Random.Range(0, VOData.MINIGAME_COMPLETED_CONGRATULATIONS.Count);
        VOController.Instance.PlayVO(VOData.MINIGAME_COMPLETED_CONGRATULATIONS[index], onDone);
    }

    protected void EndOutroSequence()
    {
        Action onOutroEnded = m_OnOutroEnded;
        m_OnOutroEnded = null;
        if (onOutroEnded != null)
        {
            onOutroEnded();
        }
    }
}
