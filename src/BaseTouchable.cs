/// <summary>
/// Base of the touchables that are also subjects; subclasses register their own TouchableComponent
/// and declare the ITouchable methods themselves.
/// </summary>
public class BaseTouchable : Subject
{
    /// <summary>
    /// Whether the touchable takes input now: it is enabled and its object is active.
    /// </summary>
    public bool IsActive()
    {
        return enabled && gameObject.activeInHierarchy;
    }
}
