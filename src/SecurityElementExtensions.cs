using System.Collections;
using System.Security;

/// <summary>
/// Extension methods on SecurityElement, the XML element type the game reads its data with.
/// </summary>
public static class SecurityElementExtensions
{
    /// <summary>
    /// The direct children with that tag, in document order (empty when there are none).
    /// </summary>
    public static ArrayList GetElementsByTagName(this SecurityElement element, string tag)
    {
        ArrayList elements = new ArrayList();
        if (element.Children != null)
        {
            foreach (SecurityElement child in element.Children)
            {
                if (child.Tag == tag)
                {
                    elements.Add(child);
                }
            }
        }
        return elements;
    }
}
