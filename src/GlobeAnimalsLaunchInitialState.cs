/*
 * Entry state for a launch, running marketing before the globe starts. Unpaid launches are counted
 * in saved data: every second launch by default opens the store popup and resets the count. Any
 * other launch shows an interstitial, rotates to the next animal (or the first when the next is
 * locked) and queues the intro voiceovers. After the rotation, an unlocked, undiscovered next
 * animal gets an animated circle, then becomes playable and gets a punch-scale tween, and the
 * state is done when that tween ends; otherwise it is done right after the rotation.
 */
using System.Collections;

using TelraTia.Debug;

using UnityEngine;

/// <summary>  
/// Overrides GlobeAnimalsState class
/// Determines LaunchInitial State for Minigame - 'Animals'
/// </summary>  
public class GlobeAnimalsLaunchInitialState : GlobeAnimalsState
{
    private const string STORE_POPUP_FREQUENCY_KEY = "StorePopupLaunchFrequency";
    private const int STORE_POPUP_FREQUENCY_VALUE = 2;

    #region GlobeAnimalsState

    public override void OnBegin()
    {
        base.OnBegin();

        TriggerMarketingPopups();
    }

    public override string GetNextStateId()
    {
        return eGlobeAnimalsStateId.IDLE_STATE;
    }

    #endregion

    public void RotateToNextAnimal()
    {
        if (null != m_GlobeAnimalsContext.Globe)
        {
            GameEnums.eAnimal destinationAnimalType = m_GlobeAnimalsContext.NextAnimal;
            if (m_GlobeAnimalsContext.IsNextAnimalLocked)
            {
                // go to first animal
                destinationAnimalType = m_GlobeAnimalsContext.FirstAnimal;
            }
            GlobeBillboard nextBillboard = m_GlobeAnimalsContext.Globe.GetBillboard(destinationAnimalType);

            if (null != nextBillboard)
            {
                m_GlobeAnimalsContext.Globe.RotateToBillboard(nextBillboard, 0.0f, OnRotatedToNextAnimal);
            }
        }
    }

    public void PlayIntroVO(VOController.OnQueuedVOEnded callback = null)
    {
        // play the welcome vo
        VOController.Instance.PlayVO(VOData.EVMEVANCC_NARRATIVE01, null, true);
        // Only the last of the four calls gets the callback.
        VOController.Instance.PlayVO(VOData.EVMEVANCC_NARRATIVE02, null, true);
        VOController.Instance.PlayVO(VOData.EVMEVANCC_NARRATIVE04, null, true);
        VOController.Instance.PlayVO(VOData.EVMEVANCC_NARRATIVE06, callback, true);
    }

    #region Delegates

    private void OnRotatedToNextAnimal(GlobeBillboard billboard)
    {
        if (!m_GlobeAnimalsContext.IsNextAnimalLocked && !m_GlobeAnimalsContext.IsNextAnimalDiscovered)
        {
            Vector3 position = m_GlobeAnimalsContext.NextAnimalSprite.transform.position;
            m_GlobeAnimalsContext.DrawCircleStart(position, OnDrawCircleDone, false);
        }
        else
        {
            // Initial state will be complete when animal is either locked or discovered
            m_IsDone = true;
        }
    }

    private void OnDrawCircleDone()
    {
        m_GlobeAnimalsContext.IsNextAnimalPlayable = true;
		
		BudgeSprite nextAnimalSprite = m_GlobeAnimalsContext.NextAnimalSprite;
		
		// Stopping existing tweens on the sprite keeps a new punch from stacking on an old one.
		iTween.Stop(nextAnimalSprite.gameObject);    // Stop previous punches if they exist.
		
        Hashtable punchParams = new Hashtable();
        punchParams.Add("amount", GlobeAnimalsContext.STICKER_PUNCH_SCALE);
        punchParams.Add("time", GlobeAnimalsContext.STICKER_PUNCH_TIME);
        // iTween calls this method by name on the oncompletetarget object, so AnimalPunchDone must
        // keep its name and stay on this component.
        punchParams.Add("oncomplete", "AnimalPunchDone");
        punchParams.Add("oncompletetarget", gameObject);
        iTween.PunchScale(nextAnimalSprite.gameObject, punchParams);
		
    }

    private void AnimalPunchDone()
    {
        m_IsDone = true;
    }

    private void TriggerMarketingPopups()
    {
        SaveManager.Instance.AddEncryptedKey(STORE_POPUP_FREQUENCY_KEY);
        int popupFrequency = ConfigurationManager.Instance.GetIntValue(STORE_POPUP_FREQUENCY_KEY, STORE_POPUP_FREQUENCY_VALUE);

        int launchVisits = SaveManager.Instance.Load(STORE_POPUP_FREQUENCY_KEY, 0);
        bool isPaid = GenericFunctions.IsPaid();
        // Paid users are never counted and never see the store popup here; their saved count is
        // written back unchanged.
        if (!isPaid)
        {
            ++launchVisits;
        }

        // Example with frequency 2: a saved 1 becomes 2, and 2 % 2 == 0, so the store popup opens
        // and 0 is saved; a saved 0 becomes 1, the interstitial path runs, and 1 is saved. The
        // frequency must be non-zero.
        if (!isPaid && launchVisits % popupFrequency == 0)
        {
            launchVisits = 0;
            GenericFunctions.GoToStorePopup();
        }
        else
        {
			CBWrapper.ShowInterstitial("Launch");
            // rotate to next animal (skips rotation directly after the vo)
            RotateToNextAnimal();

            // play welcome vo
            PlayIntroVO();
        }

        SaveManager.Instance.Save(STORE_POPUP_FREQUENCY_KEY, launchVisits);
    }

    #endregion
}
