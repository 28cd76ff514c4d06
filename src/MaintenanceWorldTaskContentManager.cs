/*
 * Draws a split area grid for a trial. Init first restores the grids root to its original size. It
 * then builds a background grid whose width is correct items 0 plus 2 and whose height is item 1,
 * and shows the total cell count. Next it sizes the example tile and the left and right grids from
 * the same items. The "MaintenanceDisplayTiles" setting decides whose cells are coloured: "both",
 * "left", or neither. UpdateContent redraws the two sub-grids and their equations from any four
 * items; UpdateUpdateContentAndShowGrids does the same for an answer and colours both grids.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace WELVAZA
{
public class MaintenanceWorldTaskContentManager : BaseWorldTaskContentManager
{
    private string _displayTiles = "";
    /// <summary>
    /// Captured on the first Init, while its width is still the default zero, and restored on every
    /// later Init. Each trial's resizing therefore starts from the original size.
    /// </summary>
    private Rect _initialGridRect;

    public RectTransform GridsRoot;
    public QuantityGrid BackgroundGrid;
    public GridLayoutGroup BackgroundGridLayout;
    public QuantityGrid LeftGrid;
    public QuantityGrid RightGrid;
    public TextMeshProUGUI LeftEquation;
    public TextMeshProUGUI RightEquation;
    public RectTransform HorizontalBar;
    public RectTransform ExampleTile;
    public TextMeshProUGUI GridText;

    public Color LeftGridCellContentColor = Color.gray;
    public Color RightGridCellContentColor = Color.white;

    void Start()
    {

    }

    public override void Init(Trial trial)
	{
        base.Init(trial);

        if (_initialGridRect.width < 0.1f)
        {
            _initialGridRect = GridsRoot.rect;
        }

        GridsRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _initialGridRect.height);
        GridsRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _initialGridRect.width);

        var displayTiles = ""; ;
        // An absent setting leaves an empty string, so no grid's cells are coloured.
        var displayTilesSetting = Utils.GetTrialSettingValue(trial.TrialSettings, "MaintenanceDisplayTiles");
        if (displayTilesSetting != null)
        	displayTiles = displayTilesSetting.Value;
        _displayTiles = displayTiles;

    
		string leftCount = null, rightCount= null, leftNum = null, rightNum = null;

        // Missing items leave their strings null, and the matching counts stay 0 below.
        if (trial != null && trial.Correct != null && trial.Correct.Items != null)
        {
            if (trial.Correct.Items.Length > 0)
                leftCount = trial.Correct.Items[0].Content;
            if (trial.Correct.Items.Length > 1)
                rightCount = trial.Correct.Items[1].Content;
            if (trial.Correct.Items.Length > 2)
                leftNum = trial.Correct.Items[2].Content;
			if (trial.Correct.Items.Length > 3)
				rightNum = trial.Correct.Items[3].Content;
		}

        // First, we declare and initialize our variables.
        int left_count = 0;
        int right_count = 0;
        int left_num = 0;
        int right_num = 0;

        // Next, we change these variables to be the right values according to their inputs
		if (leftCount != null)
            int.TryParse(leftCount, out left_count);
		if (rightCount != null)
			int.TryParse(rightCount, out left_num);
		if (leftNum != null)
			int.TryParse(leftNum, out right_count);
		if (rightNum != null)
			int.TryParse(rightNum, out right_num);

        // These next variables are for use in our background grid.
        int full_count = left_count + right_count;  // The total width of the grid.
        int prod = left_num;                        // The height of the grid.

        // Init the background grid.
        BackgroundGrid.Init(full_count, prod, 0, 0, -1);

        // Next, we change our overall size to conform with the size of our grids. This will be passed to our grids to change their sizes to fit correctly.
        Rect rect = BackgroundGrid.GridRoot.GetComponent<RectTransform>().rect;

        // The grids root is resized to the background grid's rect, read just after that grid's
        // Init.
        if (GridsRoot != null)
        {
            GridsRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.height);
            GridsRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width);
        }

        if (ExampleTile != null)
        {
            // The tile is 95% of a cell and shifted down by 2.5% of the cell width; with 100-unit
            // cells that is 95 by 95 at a y offset of -2.5.
            ExampleTile.anchoredPosition = new Vector2(ExampleTile.anchoredPosition.x, BackgroundGridLayout.cellSize.x * -0.025f);
            ExampleTile.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, BackgroundGridLayout.cellSize.y * 0.95f);
            ExampleTile.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, BackgroundGridLayout.cellSize.x * 0.95f);
        }

        if (GridText != null)
        {
            GridText.text = string.Format("{0}", full_count * prod);
            // The text spans the full width of the background grid in cells.
            GridText.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, BackgroundGridLayout.cellSize.x * full_count);
        }

        // Both grids start transparent; the display setting below turns colour back on only for
        // the sides it names.
        LeftGrid.CellContentColor = Color.clear;
        RightGrid.CellContentColor = Color.clear;

        if (trial != null && trial.Correct != null)
        {
            UpdateContent(trial.Correct.Items);
        }

        if (_displayTiles == "both")
        {
            LeftGrid.CellContentColor = LeftGridCellContentColor;
            RightGrid.CellContentColor = RightGridCellContentColor;
        }
        else if (_displayTiles == "left")
        {
            LeftGrid.CellContentColor = LeftGridCellContentColor;
        }
    }

    public override IEnumerator Display(float transitionDuration = 0.25f)
	{
        yield return base.Display(transitionDuration);
    }

    public void Reset()
	{
	}

    /// <summary>
    /// Needs at least four items, or it logs an error and returns. Items 0 and 1 are the left
    /// grid's width and height, and items 2 and 3 are the right grid's. A null item or text that is
    /// not a number counts as 0. Heights also use the cell width, so cells are treated as square.
    /// With 50-unit cells and left items "3" and "4", the left grid is 150 by 200, holds 12 cells
    /// and shows "3 • 4".
    /// </summary>
    public void UpdateContent(TrialItem[] currentItems)
    {
        if (currentItems == null || currentItems.Length < 4)
        {
            Debug.LogError("UpdateContent: currentItems is null or does not have enough elements.");
            return;
        }

        string leftNum = currentItems[0] != null ? currentItems[0].Content : "";
        string leftCount = currentItems[1] != null ? currentItems[1].Content : "";
        string rightNum = currentItems[2] != null ? currentItems[2].Content : "";
        string rightCount = currentItems[3] != null ? currentItems[3].Content : "";

        // First, we declare and initialize our variables.
        int left_count = 0;
        int right_count = 0;
        int left_num = 0;
        int right_num = 0;

        // Next, we change these variables to be the right values according to their inputs
        if (leftNum != null)
            int.TryParse(leftNum, out left_num);
        if (leftCount != null)
            int.TryParse(leftCount, out left_count);
        if (rightNum != null)
            int.TryParse(rightNum, out right_num);
        if (rightCount != null)
            int.TryParse(rightCount, out right_count);

        // Next, we find the correct sides of the grids
        RectTransform left = LeftGrid.GetComponent<RectTransform>();
        RectTransform right = RightGrid.GetComponent<RectTransform>();

        if (left == null || right == null)
        {
            Debug.LogError("UpdateContent: RectTransform component is missing on LeftGrid or RightGrid.");
            return;
        }

        //We need to change the sizes of the grids to be the right numbers
        left.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, BackgroundGridLayout.cellSize.x * left_num);
        right.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, BackgroundGridLayout.cellSize.x * right_num);
        left.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, BackgroundGridLayout.cellSize.x * left_count);
        right.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, BackgroundGridLayout.cellSize.x * right_count);

        // Then, we init the actual grids
        LeftGrid.Init(left_num, left_count, left_num * left_count, left_count, left_num);
        RightGrid.Init(right_num, right_count, right_num * right_count, right_count, right_num);

        // Next, we need to set the equation text!
        if (LeftEquation != null)
        {
            LeftEquation.text = left_num.ToString() + " • " + left_count.ToString();
        }
        if (RightEquation != null)
        {
            RightEquation.text = right_num.ToString() + " • " + right_count.ToString();
        }

        // Rebuilds the layout at once so the new sizes apply this frame rather than at the next
        // layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GridsRoot);
    }

    public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
    {
        // The base gets null instead of the answer, and the routine started after it only waits
        // for the feedback duration.
        base.TrialFeedback(correct, duration, null);

        StartCoroutine(TrialFeedBackRoutine(correct, duration));
    }

	public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
    {
    }

    /// <summary>
    /// Colours both grids whatever the display setting is, then redraws them from the answer's
    /// items, which must be at least four.
    /// </summary>
    public void UpdateUpdateContentAndShowGrids(TrialItem answerItem) {
        LeftGrid.CellContentColor = LeftGridCellContentColor;
        RightGrid.CellContentColor = RightGridCellContentColor;

        UpdateContent(answerItem.Items);
    } 

	public IEnumerator TrialFeedBackRoutine(bool correct, float duration)
	{
		yield return new WaitForSeconds(duration);
	}

	public override IEnumerator Hide(float transitionDuration = 0.25f)
	{
		yield return base.Hide(transitionDuration);
	}

	public override void DeInit()
	{
		base.DeInit();
	}
}
}
