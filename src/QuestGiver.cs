/*
 * Holds an NPC's character, assigned quest and teleport target, and picks one quest at random from
 * a supplied list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WELVAZA;

namespace WELVAZA
{
    public class QuestGiver : MonoBehaviour
    {
        public Character Character;
        public Quest Quest;
        public GameObject TeleportLocation;

        public string NoQuestDialogue = "NoQuest";

        List<Quest> _allQuests = new List<Quest>();

        /// <summary>
        /// A null list keeps the previous one; an empty list leaves the current Quest unchanged.
        /// The upper bound of the integer Random.Range is exclusive, so any index is valid.
        /// </summary>
        public void SetQuests(List<Quest> quests)
        {
            if (quests != null)
            {
                _allQuests = quests;
            }

            if (_allQuests.Count > 0)
            {
                Quest = _allQuests[UnityEngine.Random.Range(0, _allQuests.Count)];
            }
        }
    }
}
