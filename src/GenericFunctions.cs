/*
 * Static helpers that open popups, pick store menus and reset saved progress, mostly by turning
 * string keys into localized text and handing a parameter dictionary to
 * FlowManager.Instance.TriggerAction. ShowMessageBox, ShowYesNoMessageBox and the microphone popup
 * fill the same MESSAGE, TITLE, YES_BUTTON and NO_BUTTON keys, while ShowNativePopup calls
 * Utils.ShowNativePopup instead. The reset flow is split across three calls: ShowResetPopup opens
 * a popup, IsResetPopupConfirmed reads which view and action the flow manager last recorded, and
 * ResetProgression clears animal data, the globe drawing and two saved values.
 */
using System.Collections.Generic;

using UnityEngine;

public class GenericFunctions
{
    private const string RESET_APP_LOC_KEY = "RESET_APP_MESSAGE";

    public static void ShowNativePopup(string titleKey, string messageKey, string buttonKey)
    {
        string title = LocalizationManager.Instance.GetLocalizedString(titleKey);
        string message = LocalizationManager.Instance.GetLocalizedString(messageKey);
        string btnText = LocalizationManager.Instance.GetLocalizedString(buttonKey);

        // Title and message fall back to their raw key when the lookup returns null or empty, so
        // an untranslated NO_INTERNET_POPUP_TITLE is shown as that key; the button text is passed
        // as returned.
        Utils.ShowNativePopup(string.IsNullOrEmpty(title) ? titleKey : title, string.IsNullOrEmpty(message) ? messageKey : message, btnText);
    }

    public static void ShowMessageBox(string title, string message, string actionKey = "GO_TO_MESSAGE_BOX_POPUP", Dictionary<string, object> parameters = null)
    {
        // A caller's dictionary is filled in place rather than copied, and Add throws
        // ArgumentException if it already holds MESSAGE, TITLE, YES_BUTTON or NO_BUTTON, so
        // callers must leave those keys out and not reuse one dictionary for two calls.
        var viewParameters = parameters ?? new Dictionary<string, object>();
        viewParameters.Add("MESSAGE", message);
        viewParameters.Add("TITLE", title);
        viewParameters.Add("YES_BUTTON", LocalizationManager.Instance.GetLocalizedString("CONFIRM_BUTTON_MSG"));
        viewParameters.Add("NO_BUTTON", "X");

        FlowManager.Instance.TriggerAction(actionKey, viewParameters);
    }

    public static void ShowYesNoMessageBox(string message, string actionKey = "GO_TO_YES_NO_POPUP", Dictionary<string, object> parameters = null)
    {
        // The same in-place filling and duplicate-key rule as ShowMessageBox applies; here the
        // title is always empty and both buttons are localized.
        var viewParameters = parameters ?? new Dictionary<string, object>();
        viewParameters.Add("MESSAGE", message);
        viewParameters.Add("TITLE", string.Empty);
        viewParameters.Add("YES_BUTTON", LocalizationManager.Instance.GetLocalizedString("RESET_YES"));
        viewParameters.Add("NO_BUTTON", LocalizationManager.Instance.GetLocalizedString("RESET_NO"));

        FlowManager.Instance.TriggerAction(actionKey, viewParameters);
    }

    public static void ShowMicrophoneRestrictionPopUp(string microphoneTextKey = "MICROPHONE_RESTRICTION_TEXT", bool showPrivacySettingsButton = false)
    {
        Dictionary<string, object> viewParameters = new Dictionary<string, object>();
        // The flag travels in the dictionary, and ShowMessageBox then adds the four standard keys,
        // so the view gets five entries: an empty title and the text key itself as MESSAGE.
        viewParameters.Add("SHOW_PRIVACY_SETTINGS_BUTTON", showPrivacySettingsButton);
        ShowMessageBox(string.Empty, microphoneTextKey, "GO_TO_MICROPHONE_RESTRICTION_POPUP", viewParameters);
    }

    public static void ShowNoWifiPopup()
    {
        ShowNativePopup("NO_INTERNET_POPUP_TITLE", "NO_INTERNET_POPUP_MSG", "CONFIRM_BUTTON_MSG");
    }

    public static void GoToStore()
    {
        // Uses the same UnlockAll check as IsPaid to choose between the unlocked and the locked
        // info menu action.
        if (InAppStore.Instance.IsProductUnlocked("UnlockAll"))
        {
            FlowManager.Instance.TriggerAction("GO_TO_INFO_MENU_UNLOCKED");
        }
        else
        {
            FlowManager.Instance.TriggerAction("GO_TO_INFO_MENU_LOCKED");
        }
    }

    public static void GoToStorePopup()
    {
        FlowManager.Instance.TriggerAction("GO_TO_STORE_POPUP");
    }

    public static void ChangeLayersRecursively(GameObject gameObject, string layerName, List<string> layersToIgnore)
    {
        string currLayerName = LayerMask.LayerToName(gameObject.layer);
        // A node on an ignored layer keeps its layer, but the recursion still visits its children,
        // so an ignored parent does not protect its subtree.
        if (!layersToIgnore.Contains(currLayerName))
        {
            gameObject.layer = LayerMask.NameToLayer(layerName);
        }

        foreach (Transform child in gameObject.transform)
        {
            ChangeLayersRecursively(child.gameObject, layerName, layersToIgnore);
        }
    }

    public static bool IsPaid()
    {
        return InAppStore.Instance.IsProductUnlocked("UnlockAll");
    }

    public static void ShowResetPopup(bool fromSettings = true)
    {
        // Only the settings path builds a message here; the payoff path triggers its action with
        // no parameters.
        if (fromSettings)
        {
            string locMessage = LocalizationManager.Instance.GetLocalizedString(RESET_APP_LOC_KEY);
            ShowYesNoMessageBox(locMessage, "GO_TO_RESET_POPUP_FROM_SETTINGS");
        }
        else
        {
            FlowManager.Instance.TriggerAction("GO_TO_RESET_POPUP_FROM_PAYOFF");
        }
    }

    public static void ResetProgression()
    {
        Telemetry.Game_Reset();

        // Reset all animal data
        AnimalData.SetAllCompleted(false);
        AnimalData.SetAllDiscovered(false);
        AnimalData.SetAllDrawingCompleted(false);
        AnimalData.DeleteAllTextures();

        ImageManager.DeleteFileFromDisk(
            GameConstants.GLOBE_DRAWING_TEXTURE_PATH,
            GameConstants.GLOBE_DRAWING_TEXTURE_NAME
        ); // individually deletes the drawing of globe via delete file from disk

        // set SeenFinalPayoff to false
        SaveManager.Instance.Save("SeenFinalPayoff", false);

        // set world map alpha to 1 when resetting
        SaveManager.Instance.Save("WorldMapAlpha", 1f);
    }

    public static bool IsResetPopupConfirmed()
    {
        bool isValid = true;

        // Both checks are ANDed: the last view must be one of the two reset popups and the
        // previous action must be OK, so leaving SETTINGS_RESET_POPUP with any other action
        // returns false.
        isValid &= FlowManager.Instance.FromViewKey == "SETTINGS_RESET_POPUP" || FlowManager.Instance.FromViewKey == "PAYOFF_RESET_POPUP";
        isValid &= FlowManager.Instance.PreviousActionKey == "OK";

        return isValid;
    }
}
