/*
 * Permission dialog that adds a button leading to the device privacy settings. The button is shown
 * only when the OS major version is 8 or higher; otherwise it is hidden and the Yes button is
 * moved to x = 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class MicrophonePermissionView : DialogView
{
    protected const int GO_TO_PRIVACY_SETTINGS_MIN_OS_VERSION = 8;

    [SerializeField]
    protected UIButton m_PrivacySettingsButton;
    [SerializeField]
    protected Transform m_YesButtonTransform;

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        m_PrivacySettingsButton.RegisterObserver(this);

        // The major version is the text before the first dot, so "7.1" gives 7, which is below the
        // minimum.
        int version = int.Parse(Utils.GetNativeSystemVersion().Split('.')[0]);
        bool isVersionValid = version >= GO_TO_PRIVACY_SETTINGS_MIN_OS_VERSION;
        m_PrivacySettingsButton.gameObject.SetActive(isVersionValid);

        if (!isVersionValid)
        {
            // Move Yes button to center
            Vector3 yesButtonPos = m_YesButtonTransform.position;
            yesButtonPos.x = 0.0f;
            m_YesButtonTransform.position = yesButtonPos;
        }
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        if (m_PrivacySettingsButton.IsFired(subject, args))
        {
            Permissions.GoToPrivacySettings();
        }
    }
}
