using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Paths under the application's data folder, the ramp shaders and the per-animal sound table.
/// </summary>
public static class GameConstants
{
    /// <summary>
    /// The default sound of each animal on the main menu, as an SFX name ("MainMenu/Anteater", the
    /// same clip AnimalData uses when nothing was recorded).
    /// </summary>
    public static readonly Dictionary<GameEnums.eAnimal, string> AnimalAppearsMainMenuSFX = CreateAnimalAppearsMainMenuSFX();

    /// <summary>
    /// The folder of the pictures of the coloured animals, one file per animal name.
    /// </summary>
    public static string ANIMAL_IMAGES_PATH
    {
        get { return Path.Combine(Application.persistentDataPath, "AnimalImages"); }
    }

    /// <summary>
    /// The folder of the recorded animal sounds, one file per animal name.
    /// </summary>
    public static string ANIMAL_SOUNDS_PATH
    {
        get { return Path.Combine(Application.persistentDataPath, "AnimalSounds"); }
    }

    public static string GLOBE_DRAWING_TEXTURE_PATH
    {
        get { return Path.Combine(Application.persistentDataPath, "GlobeDrawing"); }
    }

    public const string GLOBE_DRAWING_TEXTURE_NAME = "GlobeDrawing";

    /// <summary>
    /// Tints a sprite through the ramp texture "_RampTex".
    /// </summary>
    public static Shader COLOR_RAMP_SHADER
    {
        get { return Shader.Find("Custom/ColorRamp"); }
    }

    /// <summary>
    /// Like COLOR_RAMP_SHADER, with the hue shifted by "_HueValue".
    /// </summary>
    public static Shader MULTI_COLOR_RAMP_SHADER
    {
        get { return Shader.Find("Custom/MultiColorRamp"); }
    }

    private static Dictionary<GameEnums.eAnimal, string> CreateAnimalAppearsMainMenuSFX()
    {
        Dictionary<GameEnums.eAnimal, string> sounds = new Dictionary<GameEnums.eAnimal, string>();
        for (GameEnums.eAnimal animal = GameEnums.eAnimal.ANTEATER; animal <= GameEnums.eAnimal.WOLF; animal++)
        {
            sounds.Add(animal, "MainMenu/" + GameEnums.EnumToAssetName(animal.ToString()));
        }
        return sounds;
    }
}
