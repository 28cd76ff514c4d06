/*
 * Records which quests the player has completed, how many times and when. QuestCollection holds
 * one QuestValue per quest, rebuilt from saved data or extended as quests complete. QuestValue
 * counts completions and stores a timestamp for each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{

    [CreateAssetMenu(menuName = "WELVAZA/Collection/Quest/QuestCollection")]
    public class QuestCollection : BaseItemCollection
    {
        [SerializeField]
        public List<QuestValue> QuestValues = new List<QuestValue>();

        /// <summary>
        /// Saved entries that are null, or whose quest id does not resolve in the database, are
        /// dropped.
        /// </summary>
        public void Init(QuestCollectionData collectionData, ItemDatabase itemDatabase)
        {
            _id = collectionData.Id;
            QuestValues = new List<QuestValue>();

            foreach (var questValueData in collectionData._questValues)
            {
                if (questValueData != null && itemDatabase.GetQuest(questValueData.QuestId) != null)
                {
                    QuestValues.Add(new QuestValue(questValueData, itemDatabase));
                }
            }
        }

        /// <summary>
        /// Matching is by quest id. A repeat completion increments the existing value without
        /// calling BroadcastChange; only a first completion broadcasts.
        /// </summary>
        public void QuestCompleted(Quest quest)
        { 
          foreach (var questValue in QuestValues)
          { 
              if (questValue.Quest.Id == quest.Id)
              {
                  questValue.QuestCompleted();
                  return;
              }
          }

          // A new value starts at amount 1 with one timestamp.
          QuestValues.Add(new QuestValue(quest));
          BroadcastChange();
        }
    }

    [Serializable]
    public class QuestValue : IdentifiableObject, IItemValue
    {
        [SerializeField]
        private Quest _quest;
        [SerializeField]
        public List<DateTime> CompletionDateTimes = new List<DateTime>();
        private int _amount;
        
        public Quest Quest => _quest;
        public IItem Item => _quest;
        public int Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                _amount = value;
            }
        }

        public QuestValue(QuestValueData questValueData, ItemDatabase itemDatabase)
        {
            _id = questValueData.Id;
            _quest = itemDatabase.GetQuest(questValueData.QuestId);
            Amount = questValueData.Amount;
            CompletionDateTimes = questValueData.CompletionDateTimes;
        }

        /// <summary>
        /// An amount of 0 or less creates the value with no timestamp.
        /// </summary>
        public QuestValue(Quest quest, int amount = 1)
        {
            _quest = quest;
            Amount = amount;
            if (amount > 0)
            {
                CompletionDateTimes.Add(DateTime.Now);
            }
        }

        /// <summary>
        /// Adds one to the count and records the local time.
        /// </summary>
        public void QuestCompleted()
        {
            _amount++;
            CompletionDateTimes.Add(DateTime.Now);
        }
    }
}
