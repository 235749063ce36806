/*
 * Wrapper that holds the player progress, so JsonUtility can write it and read it back as one root
 * object.
 */
using System;
using Services.PlayerProgress;
using UnityEngine;

namespace Services.SaveLoad
{
    [Serializable]
    public class GameData
    {
        [field: SerializeField] public PlayerProgressService PlayerProgress { get; private set; }
        
        public GameData(PlayerProgressService playerProgressService)
        {
            PlayerProgress = playerProgressService;
        }
    }
}
