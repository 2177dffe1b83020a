/// <summary>
/// One frame of a sprite atlas, known by its name.
/// </summary>
[System.Serializable]
public class SpriteData
{
    public string name;
}
