/*
 * Persists the game state as JSON under the persistent data path and user artwork as JPG files in
 * a UserCollection folder. The state is built lazily on first access: it is loaded from disk when
 * the file exists and a Game instance is present, otherwise a fresh one is initialized. Save
 * writes only when Game.Instance exists. Destroy deletes both the file and the art folder, then
 * clears the cached state so the next access rebuilds it.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class SaveManager
{
	private const string UserArtFileExtension = ".jpg";

	private static readonly string SaveFileNamePath = string.Concat(Application.persistentDataPath, "/GameState.json");

    public static readonly string UserArtSavePath = string.Concat(Application.persistentDataPath, "/UserCollection/");
    	
	private static GameState gameState;
	public static GameState GameState
	{
		get
		{
			if (gameState == null) Initialize();
			return gameState;
		}
	}

	public static MansionState MansionState
	{
		get
		{
			return GameState.MansionState;
		}
	}

	public static void Initialize()
	{	
		// Outside the Game scene any saved file is ignored and a new state is used instead.
		if (File.Exists(SaveFileNamePath) && Game.Instance != null)
		{
			Debug.LogFormat("[SaveManager] Saved GameState exists at location: {0}", SaveFileNamePath);
			Deserialize(File.ReadAllText(SaveFileNamePath));
		}
		else
		{
			gameState = new GameState();
			gameState.Initialize();
		}
	}

	public static void Save()
	{
		if (Game.Instance == null)
		{
			Debug.Log("[SaveManager] Skipped saving, not running from the Game scene.");
			return;
		}

		// The current camera position is captured on every save.
		GameState.MansionState.LastCameraPos = NavigationCamera.PosInSectionUnits;

		StreamWriter writer = new StreamWriter(SaveFileNamePath);
		writer.WriteLine(JsonConvert.SerializeObject(GameState));
		writer.Close();

		Debug.Log("[SaveManager] GameState saved at: " + SaveFileNamePath);
	}

	public static Texture2D TryReadUserArt(string name)
	{
		if (!File.Exists(GetFullUserArtFilePath(name))) return null;
		
		// LoadImage resizes the texture to match the decoded file data.
		Texture2D tex = new Texture2D(2, 2, TextureFormat.PVRTC_RGB4, false);
        tex.LoadImage(File.ReadAllBytes(GetFullUserArtFilePath(name)));

        return tex;
	}

	public static void SaveSnapshot(string name, Texture2D snapshot)
    {
		// A missing folder is created; otherwise any file with the same name is deleted first, and
		// the snapshot is then written at JPG quality 75.
		if (!Directory.Exists(UserArtSavePath))
		{
			Directory.CreateDirectory(UserArtSavePath);
		}
		else if(File.Exists(GetFullUserArtFilePath(name)))
		{
			File.Delete(GetFullUserArtFilePath(name));
		}
        
        File.WriteAllBytes(GetFullUserArtFilePath(name), snapshot.EncodeToJPG(75));
    }
	
	public static void Destroy()
	{
		if (File.Exists(SaveFileNamePath))	File.Delete(SaveFileNamePath);
		if (Directory.Exists(UserArtSavePath)) Directory.Delete(UserArtSavePath, true);
	
		gameState = null;
	}

	private static void Deserialize(string data)
	{
		gameState = JsonConvert.DeserializeObject<GameState>(data);
	}

	private static string GetFullUserArtFilePath(string fileName)
	{
		// For example, the name "a" gives UserArtSavePath + "a.jpg".
		return UserArtSavePath + fileName + UserArtFileExtension;
	}
}
