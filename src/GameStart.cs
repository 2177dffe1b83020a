using UnityEngine;

/// <summary>
/// Boots the game from the first scene's object: installs the custom voice-over controller (before
/// anything reads VOController.Instance), creates the managers the first view needs, then shows the
/// narrator window and opens the main menu.
/// </summary>
public class GameStart : MonoBehaviour
{
    private const string MAIN_MENU_VIEW_KEY = "MAIN_MENU";

    protected void Awake()
    {
        VOController.Initialize<CustomVOController>();

        ConfigurationManager configurationManager = ConfigurationManager.Instance;
        LocalizationManager localizationManager = LocalizationManager.Instance;
        SaveManager saveManager = SaveManager.Instance;
        AudioManager audioManager = AudioManager.Instance;
        CameraManager cameraManager = CameraManager.Instance;
        TouchManager touchManager = TouchManager.Instance;
    }

    protected void Start()
    {
        VOController.Instance.CreateWindow();
        FlowManager.Instance.OpenView(MAIN_MENU_VIEW_KEY, false);
    }
}
