/*
 * Base for meters that show a volume level passed in through UpdateMeter.
 */
using UnityEngine;

public abstract class GenericVolumeMeter : MonoBehaviour
{
    public abstract void UpdateMeter(float volume);
}
