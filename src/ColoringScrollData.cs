/*
 * Empty ScrollData subtype that types the coloring tray's scroll data.
 */
using UnityEngine;

public class ColoringScrollData : ScrollData
{
}
