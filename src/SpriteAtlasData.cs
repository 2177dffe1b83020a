using System.Collections.Generic;

/// <summary>
/// The frames of a sprite atlas; a frame's index in the list is its sprite id.
/// </summary>
[System.Serializable]
public class SpriteAtlasData
{
    public List<SpriteData> SpriteDataList = new List<SpriteData>();
}
