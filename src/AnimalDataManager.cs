/*
 * Lazily created singleton that keeps one AnimalData per eAnimal value in a static dictionary, so
 * the cache outlives any one manager object. LoadAnimalData fills the cache once, and
 * UnloadAnimalData destroys cached user textures and empties it. GetAnimalData answers from the
 * cache or, when it is empty, hands out an uncached instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AnimalDataManager : MonoBehaviour
{
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static AnimalDataManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// AddComponent runs Awake at once on the new active object, which sets m_Instance
				// before the return below.
				new GameObject("AnimalDataManager").AddComponent<AnimalDataManager>();
			}
			return m_Instance;
		}
	}

	protected void Awake()
    {
		m_Instance = this;
    }

	#region Public Methods
	public void LoadAnimalData()
	{
		// Don't reload animal(s).
		if (m_AnimalDatas.Count == 0)
		{
			// Load all animals
			GameEnums.eAnimal[] animals = (GameEnums.eAnimal[])Enum.GetValues(typeof(GameEnums.eAnimal));
			foreach (GameEnums.eAnimal animal in animals)
			{
				m_AnimalDatas.Add(animal, new AnimalData(animal));
			}
		}
	}

	public void UnloadAnimalData()
	{
		// Destroy memory for animal image(s)
		foreach (KeyValuePair<GameEnums.eAnimal, AnimalData> kvp in m_AnimalDatas)
		{
			GameObject.Destroy(kvp.Value.UserTexture);
		}

		// Clear animal(s)
		m_AnimalDatas.Clear();
	}

	public AnimalData GetAnimalData(GameEnums.eAnimal animal)
	{
		if (m_AnimalDatas.Count == 0)
		{
			// Every call builds a new instance, and its constructor reloads outline names and
			// starts a new sound load.
			return new AnimalData(animal);
		}
		else
		{
			return m_AnimalDatas[animal];
		}
	}

	public Texture2D LoadTextureFromDisk(string directory, string filename)
	{
		Texture2D finalTexture = null;

		string path = directory + Path.DirectorySeparatorChar + filename;
		if (File.Exists(path))
		{
			// The 0 by 0 size is a placeholder; LoadImage resizes the texture to the decoded
			// image.
			finalTexture = new Texture2D(0, 0, TextureFormat.RGB24, false);
			finalTexture.name = Environment.StackTrace;

			byte[] bytes = File.ReadAllBytes(path);
			finalTexture.LoadImage(bytes);

			bytes = null;
		}

		return finalTexture;
	}
	#endregion

	#region Members -- do not reference directly
	static AnimalDataManager m_Instance;
    static Dictionary<GameEnums.eAnimal, AnimalData> m_AnimalDatas = new Dictionary<GameEnums.eAnimal, AnimalData>();
	#endregion
}
