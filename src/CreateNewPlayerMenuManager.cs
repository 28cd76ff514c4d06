/*
 * Fills a dropdown with the names of the game save templates from the persistent game settings.
 * When the create button is pressed, it builds a new player from the typed name, the current user
 * and the chosen template. For a logged-in user, the new player data goes to the main menu's
 * create routine. Otherwise the player is created, the game is saved and the main screen is shown.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class CreateNewPlayerMenuManager : MonoBehaviour
    {
        // Objects

        public MainMenuManager MainMenuManager;

        public TMP_InputField NameInput;

        public TMP_Dropdown GameSaveTemplateDropdownInput;

        // Values

        private PlayerGameSave[] gameSaveTemplates;

        private void Start()
        {
            // The array is cached so that a later dropdown index points at the same templates that
            // named the options.
            gameSaveTemplates = PersistentDataManager.Instance.gameSettings.GameSaveTemplates;

            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();

            // Options are added in array order, so option i names template i: picking the third
            // entry gives value 2 and selects gameSaveTemplates[2].
            foreach (PlayerGameSave gameSaveTemplate in gameSaveTemplates)
            {
                options.Add(new TMP_Dropdown.OptionData(gameSaveTemplate.name));
            }

            GameSaveTemplateDropdownInput.options = options;
        }

        public void CreatePlayerButtonPressed()
        {
            // An empty name ends the press without creating a player.
            if (string.IsNullOrEmpty(NameInput.text)) return;

            if (PersistentDataManager.Instance.LoggedIn)
            {
                PlayerGameSave playerGameSaveTemplate = gameSaveTemplates[
                    GameSaveTemplateDropdownInput.value];

                GameData gameData = PersistentDataManager.Instance.GameData;

                PlayerGameData playerGameData =
                    PersistentDataManager.Instance.GetNewPlayer(
                        NameInput.text, gameData.CurrentUser,
                        playerGameSaveTemplate);

                PlayerAdaptationData playerAdaptationData = new PlayerAdaptationData();

                MainMenuManager.StartCreatePlayerRoutine(
                    playerGameData, playerAdaptationData);
            }
            else
            {
                PlayerGameSave playerGameSaveTemplate = gameSaveTemplates[
                GameSaveTemplateDropdownInput.value];

                GameData gameData = PersistentDataManager.Instance.GameData;

                PersistentDataManager.Instance.CreateNewPlayer(NameInput.text,
                    gameData.CurrentUser, playerGameSaveTemplate);

                PersistentDataManager.Instance.SaveGame();

                MainMenuManager.EnableMainScreen();
            }
        }
    }
}
