/*
 * On Awake, multiplies this object's local scale by m_ScaleRatio at most once, if the current
 * hardware device type appears in m_DeviceTypes.
 */
using UnityEngine;

public class ScaleToDevice : MonoBehaviour
{
    public DeviceType[]                                 m_DeviceTypes;
    public float                                        m_ScaleRatio = 1;
    
    
    private void Awake()
    {
        foreach (DeviceType deviceType in m_DeviceTypes)
        {
            if (HardwareManager.Instance.HardwareDeviceType == deviceType)
            {
                transform.localScale *= m_ScaleRatio;
                break;
            }
        }
    }
}
