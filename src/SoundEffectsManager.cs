/*
 * Plays short sound effects in response to game events: correct and incorrect answers, harvesting,
 * buying, selling, crafting, learning recipes, low energy and gaining a level. Each action sound
 * plays only if PlayerActionManager reports enough energy for that action's cost in its
 * EnergySettings, so an action the player cannot afford makes no sound here. Low energy has its
 * own sound, played by OnInsufficientEnergy.
 */
using System.Collections;
using UnityEngine;

namespace WELVAZA {
    public class SoundEffectsManager : MonoBehaviour
    {
        public PlayerActionManager PlayerActionManager;
        public AudioSource CorrectAnswer;
        public AudioSource IncorrectAnswer;
        public AudioSource Harvest;
        public AudioSource LowEnergy;
        public AudioSource Buy;
        public AudioSource Sell;
        public AudioSource Craft;
        public AudioSource NewRecipe;
        public AudioSource LevelGained;

        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct) {
            if (correct) {
                CorrectAnswer?.Play();
            } else {
                IncorrectAnswer?.Play();
            }
        }

        public void OnHarvestNode(WorldResourceNode node) {
            if (PlayerActionManager.HasEnoughEnergy(PlayerActionManager.EnergySettings.BaseHarvestNodeCost)) {
                Harvest?.Play();
            }
        }

        public void OnInsufficientEnergy() {
            LowEnergy?.Play();
        }

        public void OnBuy() {
            if (PlayerActionManager.HasEnoughEnergy(PlayerActionManager.EnergySettings.BuyItemCost)) {
                Buy?.Play();
            }
        }

        public void OnSell() {
            if (PlayerActionManager.HasEnoughEnergy(PlayerActionManager.EnergySettings.SellItemCost)) {
                Sell?.Play();
            }
        }

        public void OnCraft() {
            if (PlayerActionManager.HasEnoughEnergy(PlayerActionManager.EnergySettings.CraftItemCost)) {
                Craft?.Play();
            }
        }

        public void OnNewRecipe() {
            if (PlayerActionManager.HasEnoughEnergy(PlayerActionManager.EnergySettings.LearnCraftingRecipeCost)) {
                NewRecipe?.Play();
            }
        }

        /// <summary>
        /// The level sound waits 0.3 seconds before playing.
        /// </summary>
        public void OnLevelGained() {
            StartCoroutine(DelayedPlay(LevelGained, .3f));
        }

        /// <summary>
        /// A null source is skipped once the delay is over.
        /// </summary>
        public IEnumerator DelayedPlay(AudioSource source, float delay) {
            yield return new WaitForSeconds(delay);
            source?.Play();
        }
    }
}
