using UnityEngine;
using Xunit;

/// <summary>
/// The start component, as the boot scene's object runs it.
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void GameStart_OpensMainMenu_WithTheCustomNarratorAndTheAnimalDataLoaded()
    {
        new GameObject("GameStart").AddComponent<GameStart>();
        Frames(3);

        Assert.Equal("MAIN_MENU", CurrentView.Key);
        Assert.IsType<MainMenuView>(CurrentView);
        Assert.IsType<CustomVOController>(VOController.Instance);
        // Loaded: the manager hands out its cached data, not a fresh copy each time.
        AnimalDataManager animals = AnimalDataManager.Instance;
        Assert.Same(animals.GetAnimalData(GameEnums.eAnimal.COBRA), animals.GetAnimalData(GameEnums.eAnimal.COBRA));
    }
}
