using System.IO;
using UnityEngine;

[System.Serializable]
public class GameData
{
    public bool usingSecret;
}

/// <summary>
/// Loads the saved game data from gameData.json in the persistent data folder.
/// </summary>
public class SaveLoad_Controller : MonoBehaviour
{
    public GameData gameData;

    private void Awake()
    {
        string savePath = Path.Combine(Application.persistentDataPath, "gameData.json");
        // With no save file the game starts with new data.
        gameData = File.Exists(savePath) ? JsonUtility.FromJson<GameData>(File.ReadAllText(savePath)) : new GameData();
    }
}
