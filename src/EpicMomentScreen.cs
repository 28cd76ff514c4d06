/*
 * Pop-up for world task results, quests, level gains and crafted recipes; each handler first calls
 * Reset, then fills the title, main text and reward icons. Reward icons are grid items
 * instantiated under RewardsIconsRoot and tracked in a list so ResetRewards can destroy them and
 * hide the reward area. Enabling the object plays a scale-in tween.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

namespace WELVAZA
{
    public class EpicMomentScreen : MonoBehaviour
    {
        public TextMeshProUGUI Title;
        public TextMeshProUGUI MainText;
        public TextMeshProUGUI ButtonText;

        public GameObject RewardsRoot;
        public GameObject RewardsIconsRoot;
        public GameObject RewardGridItemPrefab;

        public AudioSource OnAppearAudio;

        List<GameObject> _rewardIcons = new List<GameObject>();

        public ResourceItemValue WorldTaskReward;

        /// <summary>
        /// Each activation starts at one tenth size and grows to full size over 0.5 s with an
        /// overshooting ease.
        /// </summary>
        void OnEnable()
        {
            transform.localScale = Vector3.one * 0.1f;
            transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Clears icons and texts and restores the default button label, which the failure branch
        /// of OnWorldTaskComplete overrides.
        /// </summary>
        public void Reset()
        {
            ResetRewards();
            Title.text = "";
            MainText.text = "";
            ButtonText.text = "Jes!";
        }

        public void OnWorldTaskComplete(WorldTaskPerformance performance, DialogueWorldTaskSequenceUnit unit)
        {
            Reset();

            List<ItemTransformation> rewards = new List<ItemTransformation>();
            if (unit?.Rewards != null)
            {
                // Keeps every reward whose threshold the correct percentage reaches: thresholds
                // 0.5 and 0.9 at 0.75 correct keep only the first; a threshold equal to the score
                // counts.
                foreach (var reward in unit.Rewards)
                    if (reward.RewardThreshold <= performance.CorrectPercentage)
                        rewards.Add(reward.RewardTransform);
            }

            // Any earned reward selects the success texts and icons; none selects the failure
            // texts and another button label, with the score shown either way.
            if (rewards.Count > 0)
            {
                Title.text = "Tehtävä suoritettu!";
                // Shows correct over answered, then P0 renders the fraction as a whole percentage,
                // so 3/4 and 0.75 read as 3/4 and 75 percent.
                MainText.text = string.Format("{0}/{1} \r\n {2:P0}", performance.CorrectAmount, performance.AnswersAmount, performance.CorrectPercentage);
                InitRewards(rewards);
            }
            else
            {
                Title.text = "Tehtävä epäonnistui!";
                MainText.text = string.Format("{0}/{1} \r\n {2:P0}", performance.CorrectAmount, performance.AnswersAmount, performance.CorrectPercentage);
                ButtonText.text = "Ok :(";
            }
        }

        /// <summary>
        /// Unlike OnLevelGained and OnCraftRecipe, this does not activate the object. Only the
        /// first transformation supplies reward icons; without a character the main text stays
        /// empty.
        /// </summary>
        public void OnQuestCompleted(Quest quest)
        {
            Reset();

            if (quest == null) return;

            Title.text = "Tehtävä suoritettu!";

            if (quest.Character != null)
                MainText.text = quest.Character.Name + " on kiitollinen!";

            if (quest.Transformations != null && quest.Transformations.Length != 0)
                InitRewards(quest.Transformations[0]);

            if (OnAppearAudio != null)
                OnAppearAudio.Play();
        }

        public void OnLevelGained(int level)
        {
            gameObject.SetActive(true);

            Reset();

            Title.text = "Uusi taso!";

            // No rewards are shown, since Reset has hidden the reward area.
            MainText.text = $"REI-O saavutti tason {level}! Kaupassa on nyt ostettavissa uusia ohjeita ja pystytte keräämään uudenlaisia materiaaleja.";
        }

        /// <summary>
        /// Null checks skip icons already destroyed elsewhere.
        /// </summary>
        public void ResetRewards()
        {
            foreach (var item in _rewardIcons)
            {
                if (item != null)
                    Destroy(item);
            }
            _rewardIcons.Clear();

            RewardsRoot.SetActive(false);
        }

        /// <summary>
        /// The reward area shows only when the transformation has target items, with one icon per
        /// target labelled by its amount; a transformation that tests false leaves it hidden.
        /// </summary>
        public void InitRewards(ItemTransformation transformation)
        {
            ResetRewards();

            if (transformation)
            {
                RewardsRoot.SetActive(transformation.TargetItems != null && transformation.TargetItems.Length != 0);
                foreach (var reward in transformation.TargetItems)
                {
                    ResourceItem rewardItem = reward.Item as ResourceItem;
                    GameObject rewardItemObject = Instantiate(RewardGridItemPrefab, RewardsIconsRoot.transform);
                    _rewardIcons.Add(rewardItemObject);

                    InventoryUIGridItem gridItem = rewardItemObject.GetComponent<InventoryUIGridItem>();

                    if (gridItem != null)
                    {
                        gridItem.InitRecipeMaterial(rewardItem, $"{reward.Amount}", false);
                        // Removes the grid item's Button so the icon is display-only.
                        Destroy(gridItem.Button);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the reward area whenever the list is non-empty, even if no transformation has
        /// targets, and adds icons for all targets of all transformations in order.
        /// </summary>
        public void InitRewards(List<ItemTransformation> transformations)
        {
            ResetRewards();

            if (transformations != null && transformations.Count > 0)
            {
                RewardsRoot.SetActive(true);
                foreach (var transformation in transformations)
                {
                    foreach (var reward in transformation.TargetItems)
                    {
                        ResourceItem rewardItem = reward.Item as ResourceItem;
                        GameObject rewardItemObject = Instantiate(RewardGridItemPrefab, RewardsIconsRoot.transform);
                        _rewardIcons.Add(rewardItemObject);

                        InventoryUIGridItem gridItem = rewardItemObject.GetComponent<InventoryUIGridItem>();

                        if (gridItem != null)
                        {
                            gridItem.InitRecipeMaterial(rewardItem, $"{reward.Amount}", false);
                            Destroy(gridItem.Button);
                        }
                    }
                }
            }
        }

        public void OnCraftRecipe(PermanentCollectableItemValue recipe)
        {
            Reset();

            // Display only if recipe results in rewards
            var targets = recipe.Item.Transformations?[0]?.TargetItems;
            if (targets == null || targets.Length == 0) return;
            var targetItem = targets[0].Item as ResourceItem;
            if (targetItem.Rarity?.RarityIndex == 0) return;

            gameObject.SetActive(true);
            Title.text = "Valmistus onnistui!";
            MainText.text = $"{targetItem.DisplayName} valmistettu!";
            InitRewards(recipe.Item.Transformations[0]);
            if (OnAppearAudio != null)
                OnAppearAudio.Play();
        }

        public void CloseScreen()
        {
            gameObject.SetActive(false);
        }
    }
}
