/*
 * Writes player progress as JSON to a file in the persistent data folder and reads it back. Load
 * returns null when there is no save file yet.
 */
using System.IO;
using Services.PlayerProgress;
using UnityEngine;

namespace Services.SaveLoad
{
    public class SaveLoadService : IService
    {
        private readonly string _savePath = $"{Application.persistentDataPath}/save.json";

        public void Save()
        {
            // Saves whichever progress instance the service locator holds at this moment.
            GameData gameData = new GameData(ServiceLocator.Instance.Get<PlayerProgressService>());

            var json = JsonUtility.ToJson(gameData);
            File.WriteAllText(_savePath, json);
        }

        public GameData Load()
        {
            if (!File.Exists(_savePath))
                return null;

            var storedJson = File.ReadAllText(_savePath);
            
            return JsonUtility.FromJson<GameData>(storedJson);
        }
    }
}
