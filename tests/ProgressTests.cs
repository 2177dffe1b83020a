/*
 * Exercises animal progress kept by AnimalDataManager and SaveManager. Flags set on an AnimalData
 * are read back after EngineLoop.Reset has dropped the SaveManager instance. A locked animal
 * refuses discovery until the UnlockAll purchase, and ResetProgression clears both the flags and
 * the saved drawing file. A key marked as encrypted keeps its value out of the plain save file.
 * Every test reaches the data through Animal, which reloads the data before each lookup.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Animal progress kept through SaveManager, the per-animal purchase lock and the progression reset.
/// </summary>
public class ProgressTests : GameTest
{
    /// <summary>
    /// Loads the animal data before each lookup, so a read after EngineLoop.Reset goes through a
    /// fresh load from the save.
    /// </summary>
    private static AnimalData Animal(GameEnums.eAnimal animal)
    {
        AnimalDataManager.Instance.LoadAnimalData();
        return AnimalDataManager.Instance.GetAnimalData(animal);
    }

    private static AnimalData Played(GameEnums.eAnimal animal)
    {
        AnimalData data = Animal(animal);
        data.IsCompleted = true;
        data.IsDiscovered = true;
        data.DrawPathCompleted = true;
        return data;
    }

    [Fact]
    public void AnimalFlags_SurviveANewSaveManagerReadingTheSameFile()
    {
        Played(GameEnums.eAnimal.TIGER);

        // No save call follows Played, so the test expects the flag setters themselves to have
        // written through to the file the new SaveManager reads.
        EngineLoop.Reset();
        Assert.True(SaveManager.IsInstanceNull);

        AnimalData reread = Animal(GameEnums.eAnimal.TIGER);
        Assert.True(reread.IsCompleted);
        Assert.True(reread.IsDiscovered);
        Assert.True(reread.DrawPathCompleted);
        // FOX was never played, so the reread shows that completion is kept per animal.
        Assert.False(Animal(GameEnums.eAnimal.FOX).IsCompleted);
    }

    [Fact]
    public void AnimalOutsideDefaultPack_LockedUntilUnlockAllIsBought()
    {
        AnimalData cobra = Animal(GameEnums.eAnimal.COBRA);
        cobra.IsDiscovered = true;

        Assert.False(Animal(GameEnums.eAnimal.ELEPHANT).IsLocked);
        Assert.True(cobra.IsLocked);
        // COBRA is outside the default pack: discovery set while it is locked does not stick.
        Assert.False(cobra.IsDiscovered);

        InAppStore.Instance.SimulatePurchase("UnlockAll");
        Assert.False(cobra.IsLocked);
        Assert.True(cobra.IsDiscovered);
    }

    [Fact]
    public void ResetProgression_ClearsFlagsAndDeletesAnimalImages()
    {
        AnimalData fox = Played(GameEnums.eAnimal.FOX);
        fox.UserTexture = new Texture2D(4, 4);
        string image = Path.Combine(GameConstants.ANIMAL_IMAGES_PATH, fox.Name);
        // Assigning UserTexture writes the drawing to a file named after the animal under
        // ANIMAL_IMAGES_PATH.
        Assert.True(File.Exists(image));

        GenericFunctions.ResetProgression();

        Assert.False(fox.IsCompleted);
        Assert.False(fox.IsDiscovered);
        Assert.False(fox.DrawPathCompleted);
        Assert.False(File.Exists(image));
    }

    [Fact]
    public void UserTexture_ReadsBackTheLatestSavedDrawing()
    {
        AnimalData fox = Animal(GameEnums.eAnimal.FOX);
        fox.UserTexture = new Texture2D(4, 4);
        Assert.Equal(4, fox.UserTexture.width);

        fox.UserTexture = new Texture2D(8, 8);
        Assert.Equal(8, fox.UserTexture.width);
    }

    [Fact]
    public void EncryptedKey_ReadsBackWhatWasSaved_NotAsPlainTextInTheFile()
    {
        const string key = "StorePopupGameCompletionFrequency";
        SaveManager.Instance.AddEncryptedKey(key);
        SaveManager.Instance.Save(key, 48213);

        string file = File.ReadAllText(Path.Combine(Application.persistentDataPath, "SaveData.xml"));
        // If the value were stored in plain text, its digits would appear in the file.
        Assert.DoesNotContain("48213", file);

        EngineLoop.Reset();
        // The new SaveManager after Reset is told again which key is encrypted, before Load reads
        // it.
        SaveManager.Instance.AddEncryptedKey(key);
        Assert.Equal(48213, SaveManager.Instance.Load(key, 0));
    }
}
