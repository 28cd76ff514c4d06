/*
 * Pairs a player's game data with its adaptation data as one record, the unit NetworkingManager
 * caches and sends.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace WELVAZA
{
    public class PlayerData
    {
        public PlayerGameData GameData;
        public PlayerAdaptationData AdaptationData;

        public PlayerData(PlayerGameData gameData, PlayerAdaptationData adaptationData)
        {
            GameData = gameData;
            AdaptationData = adaptationData;
        }
    }
}
