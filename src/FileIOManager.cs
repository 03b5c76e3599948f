/*
 * Keeps the player's save as a JSON file under Application.persistentDataPath. LoadData hands the
 * saved data to its callback, or null when there is no save yet.
 */
using System;
using System.IO;
using UnityEngine;

public class FileIOManager
{
    private static FileIOManager instance;
    public static FileIOManager Instance => instance ?? (instance = new FileIOManager());

    private const string saveFileName = "playerdata.json";

    string SavePath => Path.Combine(Application.persistentDataPath, saveFileName);

    public void SaveData(PlayerSaveData data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, JsonUtility.ToJson(data));
    }

    public void LoadData(Action<PlayerSaveData> onLoaded)
    {
        if (!File.Exists(SavePath))
        {
            onLoaded(null);
            return;
        }
        onLoaded(JsonUtility.FromJson<PlayerSaveData>(File.ReadAllText(SavePath)));
    }
}
