using System.Globalization;
using UnityEngine;

/// <summary>
/// Extension methods on Color.
/// </summary>
public static class ColorExtensions
{
    /// <summary>
    /// Reads the text of Color.ToString, e.g. "RGBA(1.000, 0.000, 0.000, 1.000)". The color it is
    /// called on is not used.
    /// </summary>
    public static Color Parse(this Color color, string text)
    {
        string[] parts = text.Substring(text.IndexOf('(') + 1).TrimEnd(')').Split(',');
        return new Color(float.Parse(parts[0], CultureInfo.InvariantCulture),
                         float.Parse(parts[1], CultureInfo.InvariantCulture),
                         float.Parse(parts[2], CultureInfo.InvariantCulture),
                         float.Parse(parts[3], CultureInfo.InvariantCulture));
    }
}
