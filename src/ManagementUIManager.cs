/*
 * Drives a sliding management panel with tabbed pages. It tweens its own RectTransform between
 * OnScreenY and OffScreenY with DOTween, swaps which tab object is active, and pulses notification
 * indicators on the shop, craft and inventory tab buttons. Start records the ids of the player's
 * currency, inventory, recipe and current-scene placeable collections, shows only StartTab, then
 * hides or displays the panel. Display and Hide share the _animating flag, so a call made while a
 * slide is running is ignored. Tab changes run as a coroutine that hides the swap behind the Lid
 * scale tween.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace WELVAZA {
  public class ManagementUIManager : MonoBehaviour
  {
    /// <summary>
    /// Shown while the panel is hidden; HideButton does the reverse. Either may be left unassigned.
    /// </summary>
    public GameObject DisplayButton;
    public GameObject HideButton;
    /// <summary>
    /// Index of the tab activated in Start. A value outside 0..Tabs.Length-1, such as -1, leaves
    /// every tab inactive.
    /// </summary>
    public int StartTab;
    public GameObject ManagementUIRoot;
    public GameObject[] Tabs;
    public RectTransform ContentRoot;
    /// <summary>
    /// Optional cover for tab changes: its Y scale is tweened to 1 to close it and back to 0 to
    /// open it.
    /// </summary>
    public RectTransform Lid;
    private PlayerSaveManager _playerSaveManager;

    public float OnScreenY = -550;
    public float OffScreenY = -550;
    public float DisplayAnimationDuration = 0.5f;
    public GameEvent HideItemDetailEvent;
    public bool StartHidden = true;

    /// <summary>
    /// True while a Display or non-instant Hide slide runs, and cleared only in the tween's
    /// onComplete.
    /// </summary>
    private bool _animating;

    public GameObject ShopTabButton;
    public GameObject CraftTabButton;
    public GameObject InventoryTabButton;
    public ResourceItem MainCurrency;
    public Color ResourceColor = Color.green;
    public Color RecipeColor = Color.blue;
    public Color PlaceableColor = Color.magenta;
    public float TabTransitionTime = 0.5f;
    public float LidOnTime = 0.25f;
    /// <summary>
    /// Filled once in Start; OnCollectionChanged ignores any id not in this list.
    /// </summary>
    private List<string> _relevantCollectionIds = new List<string>();
    public int ShopIndicatorCoinAmount = 100;

    private void Start()
    {
      if (_playerSaveManager == null) {
        _playerSaveManager = Utils.GetPlayerSaveManager();
      }

      // These reads require CurrentPlayerSave and the current scene's placeable collection to
      // exist by Start.
      _relevantCollectionIds.Add(_playerSaveManager.CurrentPlayerSave.Currencies.Id);
      _relevantCollectionIds.Add(_playerSaveManager.CurrentPlayerSave.Inventory.Id);
      _relevantCollectionIds.Add(_playerSaveManager.CurrentPlayerSave.CraftingRecipes.Id);
      _relevantCollectionIds.Add(_playerSaveManager.GetCurrentScenePlaceableCollection().Id);

      // Every tab is switched off first so that at most StartTab ends up active.
      foreach(GameObject t in Tabs) {
        t.SetActive(false);
      }

      if (StartTab > -1 && StartTab < Tabs.Length) {
        Tabs[StartTab].SetActive(true);
        // The tab object must carry a ManagementUITab, which receives this manager through Init.
        Tabs[StartTab].GetComponent<ManagementUITab>().Init(this);
      }
        
      UpdateTabButtonIndicators();

      if (StartHidden) {
        // An instant hide snaps to OffScreenY without a tween and leaves _animating false, so a
        // Display right afterwards is not blocked.
        Hide(true);
      } else {
        Display();
      }
    }

    private void OnEnable() {
      // If OnEnable runs before Start, _playerSaveManager is still unset and
      // UpdateTabButtonIndicators returns without doing anything.
      UpdateTabButtonIndicators();
    }

    public void Display() {
      if (_animating) return;
      
      var rect = GetComponent<RectTransform>();
      rect.DOKill();
      if (DisplayButton != null) DisplayButton.SetActive(false);
      if (HideButton != null) HideButton?.SetActive(true);
      _animating = true;

      rect.DOAnchorPosY(OnScreenY, DisplayAnimationDuration).SetEase(Ease.OutSine).onComplete = () => {
        _animating = false;
      };
    }

    public void Hide(bool instant = false) {
      if (_animating) return;
      
      var rect = GetComponent<RectTransform>();
      rect.DOKill();
      HideItemDetailEvent?.Raise();
      if (DisplayButton != null) DisplayButton.SetActive(true);
      if (HideButton != null) HideButton?.SetActive(false);
      if (instant) {
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, OffScreenY);
      } else {
        _animating = true;
        // Tabs are deactivated only after the slide finishes, so their content stays visible while
        // the panel moves out.
        rect.DOAnchorPosY(OffScreenY, DisplayAnimationDuration).SetEase(Ease.InExpo).onComplete = () => {
          foreach (GameObject t in Tabs)
          {
            t.SetActive(false);
          }
  
          _animating = false;
        };
      }
    }

    public void OnManagementBarButtonPressed(int tab) {
      StartCoroutine(ChangeTabRoutine(tab));
    }

    /// <summary>
    /// Closes the lid over half of TabTransitionTime, swaps tabs, holds for LidOnTime, then opens
    /// the lid over the other half. For example, with 0.5 and 0.25 the lid closes in 0.25 s, stays
    /// shut 0.25 s and opens in 0.25 s.
    /// </summary>
    public IEnumerator ChangeTabRoutine(int tab) {
      HideItemDetailEvent?.Raise();
      // Tests the transform's world y rather than the anchored y that the tweens set; anything
      // below -1 counts as hidden.
      var wasHidden = transform.position.y < -1;
      if (wasHidden) Display();
      if (Lid != null) Lid?.transform.DOScaleY(1, TabTransitionTime/2).SetEase(Ease.OutSine);

      yield return new WaitForSeconds(TabTransitionTime/2);

      var currentlyOn = false;
      // Records whether the requested tab was already active and turns every other tab off.
      for (int i = 0; i < Tabs.Length; i++) {
        if (tab == i) {
          currentlyOn = Tabs[i].activeInHierarchy;
        } else {
          Tabs[i].SetActive(false);
        }
      }

      // Pressing the button of the tab that is already showing on a visible panel hides the panel
      // instead.
      if (currentlyOn && !wasHidden) {
        Hide();
        yield break;
      }
      
      // An out-of-range index leaves all tabs off, but the lid reopening below still runs.
      if (tab > -1 && tab < Tabs.Length) {
        Tabs[tab].SetActive(true);
        Tabs[tab].GetComponent<ManagementUITab>()?.Init(this);
      }

      if (Lid != null) {
        yield return new WaitForSeconds(LidOnTime);

        Lid?.transform.DOScaleY(0, TabTransitionTime/2).SetEase(Ease.InSine);
      }
      
      yield return new WaitForSeconds(TabTransitionTime/2);
    }

    /// <summary>
    /// Deactivates the whole root directly, so no slide tween or hide event runs.
    /// </summary>
    public void OnManagementHideButtonPressed() {
      ManagementUIRoot.SetActive(false);
    }

    public void OnCollectionChanged(string id) {
      if (_relevantCollectionIds.Contains(id)) UpdateTabButtonIndicators();
    }

    /// <summary>
    /// Maps the type string from Utils.GetItemType to the configured color; any other type falls
    /// back to gray.
    /// </summary>
    public Color GetItemColor(BaseCollectionItem item) {
      switch(Utils.GetItemType(item)) {
        case("resource"): return ResourceColor;
        case("recipe"): return RecipeColor;
        case("placeable"): return PlaceableColor;
        default: return Color.gray;
      }
    }

    /// <summary>
    /// Shop pulses when Utils.ShopHasAvailableNewItems finds something for the main-currency amount
    /// and robot level. Inventory pulses when an inventory item is a recipe or placeable. Craft
    /// pulses only when the scene has no placeables, none is owned, and at least one recipe is
    /// known.
    /// </summary>
    public void UpdateTabButtonIndicators() {
      if (_playerSaveManager == null) return;
      
      var validShopItemAvailable = false;
      // Stays 0 when the currencies hold no entry for MainCurrency.
      var currencyAmount = 0;
      var playerLevel = Utils.GetRobotLevel(_playerSaveManager.CurrentPlayerSave);
      foreach(var currency in _playerSaveManager.CurrentPlayerSave.Currencies.ItemValues) {
        if (currency.Item.Id != MainCurrency.Id) continue;
        
        currencyAmount = currency.Amount;
        break;
      }

      validShopItemAvailable = Utils.ShopHasAvailableNewItems(currencyAmount, playerLevel, MainCurrency, _playerSaveManager.CurrentPlayerSave.PhoneShop,
        _playerSaveManager.CurrentPlayerSave.CraftingRecipes);
      ShopTabButton.GetComponent<ManagementUINavigationButtonIndicator>().SetEnabled(validShopItemAvailable);

      var craftingRecipeOwned = false;
      var placeableOwned = false;
      
      foreach(var item in _playerSaveManager.CurrentPlayerSave.Inventory.ItemValues) {
        // Both flags are overwritten on each pass. The loop stops at the first item that sets
        // either, so the final values describe that item, or the last item if none matches.
        craftingRecipeOwned = Utils.IsCraftingRecipe(item);
        placeableOwned = Utils.IsPlaceable(item);
        
        if (craftingRecipeOwned || placeableOwned) break;
      }
      
      InventoryTabButton.GetComponent<ManagementUINavigationButtonIndicator>().SetEnabled(craftingRecipeOwned || placeableOwned);
      
      var currentPlaceables = _playerSaveManager.GetCurrentScenePlaceableCollection();
      CraftTabButton.GetComponent<ManagementUINavigationButtonIndicator>().SetEnabled(
        currentPlaceables.ItemValues.Count == 0 && !placeableOwned && 
        _playerSaveManager.CurrentPlayerSave.CraftingRecipes.ItemValues.Count > 0);
    }
  }
}
