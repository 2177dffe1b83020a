/*
 * Holds each animal's progress and user content, keyed by the animal's asset name. The completion,
 * discovery and draw-path flags are never cached: every get and set goes straight to SaveManager
 * under a key built from Name. The user texture is cached after its first disk read. The user
 * sound arrives through a callback that the constructor starts. The static helpers walk every
 * eAnimal value through AnimalDataManager.GetAnimalData, so their writes persist whether or not
 * the manager has filled its cache.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AnimalData
{
	public bool IsCompleted
	{
		// The key is COMPLETED_ followed by Name, so an animal named N uses COMPLETED_N; a key
		// that was never saved reads as false.
		get { return SaveManager.Instance.Load(string.Format(COMPLETED_KEY_FORMAT, this.Name), false); }
		set { SaveManager.Instance.Save(string.Format(COMPLETED_KEY_FORMAT, this.Name), value); }
	}

	public bool IsLocked
	{
		// The locked state is looked up by Name on every read and is never stored here.
		get { return !ColorfulCreaturesLockableItem.IsItemUnlocked(this.Name); }
	}

	public bool IsDiscovered
	{
		// A saved true still reads as false while the animal is locked, so locking hides discovery
		// without erasing it; the setter stores the flag regardless of the lock.
		get { return (SaveManager.Instance.Load(string.Format(DISCOVERED_KEY_FORMAT, this.Name), false) && !this.IsLocked); }
		set { SaveManager.Instance.Save(string.Format(DISCOVERED_KEY_FORMAT, this.Name), value); }
	}

	public string Name
	{
		// Recomputed from the enum value on each read; every save key, texture file name and sound
		// path in this class depends on it.
		get { return GameEnums.EnumToAssetName(m_Type.ToString()); }
	}

	public AudioClip SoundEffect
	{
		get { return GetSoundEffect(); }
	}

	public Texture2D UserTexture
	{
		get 
		{
			// While the file is missing the loader returns null, so the field stays null and each
			// later read tries the disk again.
			if (m_UserTexture == null)
			{
				m_UserTexture = AnimalDataManager.Instance.LoadTextureFromDisk(GameConstants.ANIMAL_IMAGES_PATH, this.Name);
			}
			return m_UserTexture;
		}
		// The setter writes to disk and caches the new texture, so the next read shows it.
		set
		{
			ImageManager.SaveTextureToDisk(GameConstants.ANIMAL_IMAGES_PATH, this.Name, value);
			m_UserTexture = value;
		}
	}

	public static bool AllAnimalsCompleted
	{
		get { return AreAllAnimalsCompleted(); }
	}

	public GameEnums.eAnimal AnimalType
	{
		get { return m_Type; }
	}

	public List<string> OutlineSpriteNames
	{
		get { return m_OutlineSpriteNames; }
		// Assigning a list saves each entry under its index at once; saved keys past the new
		// list's count keep their old values.
		set 
		{ 
			m_OutlineSpriteNames = value; 
			SaveSpriteOutlineName();
		}
	}

	public bool DrawPathCompleted
	{
		get { return SaveManager.Instance.Load(string.Format(DRAW_PATH_COMPLETED_KEY_FORMAT, this.Name), false); }
		set { SaveManager.Instance.Save(string.Format(DRAW_PATH_COMPLETED_KEY_FORMAT, this.Name), value); }
	}

	public bool IsSoundEffectRecorded
	{
		get 
		{
			// Stays false until the load started in the constructor has delivered a clip with
			// nonzero length.
			if (m_UserSoundEffect != null && m_UserSoundEffect.length > 0)
			{
				return true;
			}
			return false;
		}
	}

	#region Public Methods
	public static void DeleteAllTextures()
	{
		// Delete animal images
		foreach(var animal in System.Enum.GetValues(typeof(GameEnums.eAnimal)))
		{
			ImageManager.DeleteFileFromDisk(GameConstants.ANIMAL_IMAGES_PATH, GameEnums.EnumToAssetName(animal.ToString()));
		}
	}

	public static void SetAllCompleted(bool isCompleted)
	{
		GameEnums.eAnimal[] animals = (GameEnums.eAnimal[])System.Enum.GetValues(typeof(GameEnums.eAnimal));
		foreach (GameEnums.eAnimal animal in animals)
		{
			// If the manager's cache is empty this writes through a fresh instance, which still
			// persists because the flag lives in SaveManager.
			AnimalDataManager.Instance.GetAnimalData(animal).IsCompleted = isCompleted;
		}
	}

	public static void SetAllDiscovered(bool discovered)
	{
		GameEnums.eAnimal[] animals = (GameEnums.eAnimal[])System.Enum.GetValues(typeof(GameEnums.eAnimal));
		foreach (GameEnums.eAnimal animal in animals)
		{
			AnimalDataManager.Instance.GetAnimalData(animal).IsDiscovered = discovered;
		}
	}

	public static void SetAllDrawingCompleted(bool isCompleted)
    {
        GameEnums.eAnimal[] animals = (GameEnums.eAnimal[])System.Enum.GetValues(typeof(GameEnums.eAnimal));
        foreach (GameEnums.eAnimal animal in animals)
        {
            AnimalDataManager.Instance.GetAnimalData(animal).DrawPathCompleted = isCompleted;
        }
    }

	public static int NumberOfAnimalsCompleted()
	{
		GameEnums.eAnimal[] animals = (GameEnums.eAnimal[])System.Enum.GetValues(typeof(GameEnums.eAnimal));
		int numberCompleted = 0;
		foreach (GameEnums.eAnimal animal in animals)
		{
			AnimalData animalData = AnimalDataManager.Instance.GetAnimalData(animal);
			// Default is never counted, even when its flag is set.
			if (animalData.IsCompleted && animal != GameEnums.eAnimal.Default)
				numberCompleted++;
		}
		return numberCompleted;
	}
	#endregion

	#region Constructors
	/// <summary>
	/// Outline names are ready when the constructor returns, but the user sound is only available
	/// once its load callback has run.
	/// </summary>
	public AnimalData(GameEnums.eAnimal type)
	{
		m_Type = type;

        // Get buttons sprite names list
        LoadSpriteOutlineName();

		// Get user sound effect
		LoadUserSoundEffect();
	}
	#endregion

	#region Private Methods
	private static bool AreAllAnimalsCompleted()
	{
		GameEnums.eAnimal[] animals = (GameEnums.eAnimal[])System.Enum.GetValues(typeof(GameEnums.eAnimal));
		foreach (GameEnums.eAnimal animal in animals)
		{
			AnimalData animalData = AnimalDataManager.Instance.GetAnimalData(animal);
			// NONE and Default are no animals, so they never block all-completed.
			if (!animalData.IsCompleted && animal != GameEnums.eAnimal.Default && animal != GameEnums.eAnimal.NONE)
				return false;
		}
		return true;
	}

    private void LoadSpriteOutlineName()
    {
        for (int index = 0; index < OUTLINE_SPRITE_NUMBER; index++)
        {
			// Reads exactly three keys with an empty-string default, so the list holds three
			// entries after construction; index 1 for animal N reads Outline_Sprite_1_N.
			m_OutlineSpriteNames.Add(SaveManager.Instance.Load(string.Format(SPRITE_OUTLINE_NAME_FORMAT, index, this.Name), string.Empty));
        }
    }

    private void SaveSpriteOutlineName()
    {
        for (int index = 0; index < m_OutlineSpriteNames.Count; index++)
        {
            SaveManager.Instance.Save(string.Format(SPRITE_OUTLINE_NAME_FORMAT, index, this.Name), m_OutlineSpriteNames[index]);
        }
    }

	/* Sound effect */
    private AudioClip GetSoundEffect()
	{
		// Return user clip if the audio clip has been set and has some length.
		if (m_UserSoundEffect != null && m_UserSoundEffect.length > 0)
		{
			return m_UserSoundEffect;
		}

		// Otherwise, return default animal sound
		return Resources.Load(string.Format(SFX_RESOURCE_PATH, this.Name)) as AudioClip;
	}

	private void LoadUserSoundEffect()
	{
		// 1. Get path from the data class
		string localPath = Path.Combine(GameConstants.ANIMAL_SOUNDS_PATH, this.Name);

		// 2. Normalize the path for desktop/mobile
		string url = string.Format("file://{0}", localPath);

		// 3. Request the path from the audio manager. Pass this to OnUserSoundEffectLoaded when the clip is loaded.
		AudioManager.Instance.LoadAudioClipFromURL(url, OnUserSoundEffectLoaded);
	}

	void OnUserSoundEffectLoaded(AudioClip audioClip)
	{
		// Replaces any earlier clip, so SoundEffect and IsSoundEffectRecorded reflect this clip
		// from now on.
		m_UserSoundEffect = audioClip;
	}
	#endregion

	#region Members -- do not reference directly
	/// <summary>
	/// The save-key formats take Name as {0}; the outline format below takes the index first and
	/// then Name.
	/// </summary>
	private const string COMPLETED_KEY_FORMAT			= "COMPLETED_{0}";
	private const string DISCOVERED_KEY_FORMAT			= "DISCOVERED_{0}";
    private const string DRAW_PATH_COMPLETED_KEY_FORMAT = "DRAW_PATH_COMPLETED_{0}";
    private const string TEXTURE_FILENAME_FORMAT		= "{0}.png";
	private const string SFX_RESOURCE_PATH				= "Audio/SFX/MainMenu/{0}";
    private const string SPRITE_OUTLINE_NAME_FORMAT     = "Outline_Sprite_{0}_{1}";
    private const int OUTLINE_SPRITE_NUMBER             = 3;

	/// <summary>
	/// Set only in the constructor; AnimalType and Name both derive from it.
	/// </summary>
	private GameEnums.eAnimal m_Type;
	private AudioClip m_UserSoundEffect;
	/// <summary>
	/// Cache behind UserTexture, filled on the first read and replaced by the setter.
	/// </summary>
	private Texture2D m_UserTexture;
	private List<string> m_OutlineSpriteNames = new List<string>();
	#endregion
}
