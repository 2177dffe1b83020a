/*
 * Runs the microphone permission flow and reports the outcome through two settable actions.
 * ShowBudgeMicrophonePermissionPrompt resets the in-app status and, depending on device status,
 * reports a grant, shows the denied popup, or shows an in-app request message box. When that popup
 * or the restriction popup returns focus, OnFocusGain reads its FROM and ACTION parameters to
 * continue. An OK with an undetermined device status leads to the native request, whose answer
 * arrives in MicrophonePermissionCallback by method name. Every reported grant or denial first
 * stores the matching in-app status.
 */
using System;
using UnityEngine;

public class MicrophonePermissionViewComponent : ViewComponent
{
    private const string MICROPHONE_PERMISSION_CALLBACK = "MicrophonePermissionCallback";
    private const string MICROPHONE_PERMISSION_DENIED_TEXT = "MIC_TAP_OK";
    private const string MICROPHONE_PERMISSION_REQUEST_TEXT = "MIC_PERMISSION";

    /// <summary>
    /// Setting a property replaces the stored delegate; OnDestroy clears both.
    /// </summary>
    private event Action m_OnPermissionGranted;
    private event Action m_OnPermissionDenied;

    public Action OnPermissionGrantedEvent
    {
        get { return m_OnPermissionGranted; }
        set { m_OnPermissionGranted = value; }
    }
    public Action OnPermissionDeniedEvent
    {
        get { return m_OnPermissionDenied; }
        set { m_OnPermissionDenied = value; }
    }

    /// <summary>
    /// The app's own stored status for its in-app prompt, kept apart from the device's permission
    /// status.
    /// </summary>
    private Permissions.eStatusType BudgeStatus
    {
        get { return Permissions.GetBudgeStatus(Permissions.eMediaType.MIC); }
        set { Permissions.SetBudgeStatus(Permissions.eMediaType.MIC, value); }
    }

    private Permissions.eStatusType DeviceStatus
    {
        get { return Permissions.GetDeviceStatus(Permissions.eMediaType.MIC); }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clear callbacks
        m_OnPermissionDenied = null;
        m_OnPermissionGranted = null;
    }

    public override void OnFocusGain()
    {
        base.OnFocusGain();

        // Parameters left by the popup that returned focus to this view.
        string from = m_View.GetParameter("FROM") as string;
        if (from != null)
        {
            if (from == "MESSAGE_BOX_POPUP")
            {
                string action = m_View.GetParameter("ACTION") as string;
                // Any answer other than OK on the message box counts as a denial.
                if (action != null && action == "OK")
                {
                    switch (DeviceStatus)
                    {
                        case Permissions.eStatusType.DENIED:
                            Telemetry.Permission_Microphone_BudgeInitial("Dont Allow");
                            // The denied popup is shown unless the in-app status is already
                            // DENIED, in which case the denial is reported directly.
                            if (BudgeStatus == Permissions.eStatusType.DENIED)
                            {
                                OnPermissionDenied();
                            }
                            else
                            {
                                ShowPermissionDeniedDialog();
                            }
                            break;
                        case Permissions.eStatusType.GRANTED:
                            Telemetry.Permission_Microphone_BudgeInitial("Allow");
                            OnPermissionGranted();
                            break;
                        case Permissions.eStatusType.UNKNOWN:
                            // The native request answers through MicrophonePermissionCallback.
                            ShowNativePermissionRequestDialog();
                            break;
                        case Permissions.eStatusType.UNRESTRICTED:
                            // User can potentially revoke permission while away from app
                            OnPermissionGranted();
                            break;
                    }
                }
                else
                {
                    OnPermissionDenied();
                }
            }
            else if (from == "MICROPHONE_RESTRICTION_POPUP")
            {
                // Returning from the restriction popup always ends as a denial.
                OnPermissionDenied();
            }
        }
    }

    public void ShowBudgeMicrophonePermissionPrompt()
    {
        // Cleared first, so a DENIED left by an earlier run does not skip the denied popup in
        // OnFocusGain.
        BudgeStatus = Permissions.eStatusType.UNKNOWN;

        switch (DeviceStatus)
        {
            case Permissions.eStatusType.DENIED:
                ShowPermissionDeniedDialog();
                break;
            case Permissions.eStatusType.GRANTED:
                OnPermissionGranted();
                break;
            case Permissions.eStatusType.UNKNOWN:
                // The in-app message box comes first; the native request follows only after OK is
                // pressed, in OnFocusGain.
                ShowPermissionRequestDialog();
                break;
            case Permissions.eStatusType.UNRESTRICTED:
                // Will not get triggered, but adding nonetheless
                OnPermissionGranted();
                break;
        }
    }

    /// <summary>
    /// Called by name: ShowNativePermissionRequestDialog passes this method's name with the
    /// GameObject's name. GRANTED and UNRESTRICTED both count as a grant, and anything else shows
    /// the denied popup.
    /// </summary>
    private void MicrophonePermissionCallback()
    {
        bool isPermissionGranted = false;
        isPermissionGranted |= DeviceStatus == Permissions.eStatusType.GRANTED;
        isPermissionGranted |= DeviceStatus == Permissions.eStatusType.UNRESTRICTED;

        if (isPermissionGranted)
        {
            Telemetry.Permission_Microphone_Apple("Allow");
            OnPermissionGranted();
        }
        else
        {
            Telemetry.Permission_Microphone_Apple("Dont Allow");
            ShowPermissionDeniedDialog();
        }
    }

    private void OnPermissionDenied()
    {
        BudgeStatus = Permissions.eStatusType.DENIED;

        if (m_OnPermissionDenied != null)
        {
            m_OnPermissionDenied();
        }
    }

    private void OnPermissionGranted()
    {
        BudgeStatus = Permissions.eStatusType.GRANTED;

        if (m_OnPermissionGranted != null)
        {
            m_OnPermissionGranted();
        }
    }

    private void ShowNativePermissionRequestDialog()
    {
        // name is this GameObject's name and, together with the callback name, tells the request
        // where to send its answer.
        Permissions.RequestPermission(Permissions.eMediaType.MIC, name, MICROPHONE_PERMISSION_CALLBACK);
    }

    private void ShowPermissionDeniedDialog()
    {
        Telemetry.Permission_Microphone_BudgeRepeat();

        GenericFunctions.ShowMicrophoneRestrictionPopUp(LocalizationManager.Instance.GetLocalizedString(MICROPHONE_PERMISSION_DENIED_TEXT), false);
    }

    private void ShowPermissionRequestDialog()
    {
        VOController.Instance.PlayRandomVO(VOData.MICROPHONE_PERMISSION_REQUESTS);
        GenericFunctions.ShowMessageBox(string.Empty, LocalizationManager.Instance.GetLocalizedString(MICROPHONE_PERMISSION_REQUEST_TEXT), "GO_TO_MESSAGE_BOX_POPUP", null);
    }
}
