/*
 * Fills a GridLayoutGroup with the input for a trial. It either makes one button per trial item,
 * with the cell width computed from a column count, or makes a single prefab instance such as a
 * numpad, with the cell size taken from the prefab's own rect. Each Init clears buttons and any
 * previous content first, so only one kind of input is present at a time. Display and Hide pop the
 * buttons in and out, and hand off to a button's own IPhoneTransition when it has one. Start
 * caches the grid, so it must run before any Init.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA
{
    public class RobotWorldTaskInput : MonoBehaviour, IPhoneTransition
    {

        /// <summary>
        /// InputObjects returns this same list, so callers see it change as buttons are rebuilt.
        /// </summary>
        private List<GameObject> _buttons = new List<GameObject>();

        public List<GameObject> InputObjects
        {
            get
            {
                return _buttons;
            }
        }

        private GridLayoutGroup _grid;

        /// <summary>
        /// Holds the single prefab instance made by InitPrefab; ClearButtons destroys it.
        /// </summary>
        public GameObject Content;
        public GameObject DefaultButtonPrefab;
        public GameObject NumPadPrefab;
        public Ease EaseTypeDisplay;
        public Ease EaseTypeHide;
    

        void Start()
        {
            _grid = GetComponent<GridLayoutGroup>();

            if (_grid == null)
            {
                Debug.LogError("No GridLayoutGroup on ReioWorldTaskInput!");
            }

        }

        /// <summary>
        /// Fills the grid with buttonAmount throwaway items holding random numbers from 1 to 99,
        /// shuffled, with no trial. A column count of zero returns early because SetGridValues
        /// divides by it.
        /// </summary>
        public void Test(int buttonAmount, int columnAmount)
        {
            if(columnAmount == 0)
            {
                return;
            }

            TrialItem[] items = new TrialItem[buttonAmount];

            for (int n = 0; n < buttonAmount; n++)
            {
                items[n] = ScriptableObject.CreateInstance<TrialItem>();
                items[n].Content = Random.Range(1, 100).ToString();
            }

            Init(null, items, columnAmount, true);
        }

        /// <summary>
        /// Replaces any buttons with one instance of the prefab, sizes grid cells to the prefab's
        /// rect and passes the trial to the instance if it implements ITrialInitialized. The
        /// instance is not added to _buttons, so Display and Hide don't animate it.
        /// </summary>
        public void InitPrefab(Trial trial, GameObject prefab, float height = 215f)
        {
            // destroy buttons
            ClearButtons();

    
            // Configure grid
            RectTransform prefabRect = prefab.GetComponent<RectTransform>();

            SetGridValues(prefabRect);


            GameObject content = GameObject.Instantiate(prefab, this.transform);

            Content = content;


            var itemInitializeObj = content.GetComponent<ITrialInitialized>();
            
            if (itemInitializeObj != null)
            {
                itemInitializeObj.Init(trial);
            }
        }

        public void InitNumpad(Trial trial)
        {
            InitPrefab(trial, NumPadPrefab);
        }

        /// <summary>
        /// Rebuilds one DefaultButtonPrefab instance per item, in shuffled order unless shuffle is
        /// false. The cell height is fixed at 50.
        /// </summary>
        public void Init(Trial trial, TrialItem[] items, int columns, bool shuffle = true)
        {
            // destroy buttons
            ClearButtons();


            // Configure grid
            var height = 50f;
            SetGridValues(columns, height);


            // shuffle
            TrialItem[] _items = items;
            if (shuffle)
            {
                System.Random random = new System.Random();

                // Ordering by one random key per item gives a random permutation into a new array;
                // the caller's array keeps its order.
                _items = items.OrderBy(x => random.Next()).ToArray();
            }

            // fill buttons
            foreach (TrialItem item in _items)
            {
                var button = GameObject.Instantiate(DefaultButtonPrefab, this.transform);
                // Each DefaultButtonPrefab instance is expected to carry an ItemButton, which
                // receives its item and the trial.
                var buttonController = button.GetComponent<ItemButton>();
                buttonController.Init(item, trial);
                _buttons.Add(button);
            }
        }

        public void ClearButtons()
        {
            // Tweens are killed before the objects are destroyed, so no tween is left pointing at
            // a destroyed transform.
            KillTweens();
            
            foreach (GameObject obj in _buttons)
            {
                Destroy(obj);
            }

            _buttons.Clear();

            // Destroy content
            if (Content != null)
            {
                Destroy(Content);
                Content = null;
            }
        }


        private void SetGridValues(RectTransform prefab)
        {
            _grid.cellSize = new Vector2(prefab.rect.width, prefab.rect.height);
        }

        /// <summary>
        /// Splits the padded width into equal columns: a 200-wide rect with 10 padding on each
        /// side, spacing.x of 10 and 2 columns gives a 180 grid width, minus 10 for spacing,
        /// leaving 170, so each cell is 85 wide.
        /// </summary>
        private void SetGridValues(int columns, float cellHeight = 50f)
        {
            var rect = GetComponent<RectTransform>().rect;
            var padding = _grid.padding;
            var grid_width = rect.width - padding.right - padding.left;

            var spacing = _grid.spacing;
            
            // cellAmount * cellWidth + spacings = grid_width
            
            var spacingsWidth = (columns - 1) * spacing.x;
            var cellsWidth = grid_width - spacingsWidth;
            
            // cellsWidth = cellAmount * cellWidth
            var cellWidth = cellsWidth / columns;
            
            _grid.cellSize = new Vector2(cellWidth, cellHeight);
        }


        /// <summary>
        /// Buttons without their own transition scale up from zero after a random delay of up to a
        /// quarter of the duration; with 0.25 s the tween lasts 0.1875 s, so every button finishes
        /// by the 0.25 s wait.
        /// </summary>
        public IEnumerator Display(float transitionDuration = 0.25f)
        {
            foreach (GameObject obj in _buttons)
            {
                // custom transition
                var getTransition = obj.GetComponent<IPhoneTransition>();
                if (getTransition != null)
                {
                    // Started but not awaited; the final wait of the same duration covers it.
                    StartCoroutine(getTransition.Display(transitionDuration));
                    continue;
                }

                
                // default transition
                float maxRandomDelay = transitionDuration * 0.25f;
                float tweenDuration = transitionDuration - maxRandomDelay;

                obj.transform.localScale = Vector3.zero;
                obj.transform.DOScale(Vector3.one, tweenDuration).SetEase(EaseTypeDisplay).SetDelay(Random.Range(0, maxRandomDelay));
            }
            yield return new WaitForSeconds(transitionDuration);
        }


        /// <summary>
        /// Mirrors Display but doesn't reset the scale first, so each button shrinks from whatever
        /// scale it has now.
        /// </summary>
        public IEnumerator Hide(float transitionDuration = 0.25f)
        {
            foreach (GameObject obj in _buttons)
            {
                var transitionObj = obj.GetComponent<IPhoneTransition>();
                if (transitionObj != null)
                {
                    StartCoroutine(transitionObj.Hide(transitionDuration));
                    continue;
                }
                
                
                
                float maxRandomDelay = transitionDuration * 0.25f;
                float remainderTransitionDuration = transitionDuration - maxRandomDelay;

                obj.transform.DOScale(Vector3.zero, remainderTransitionDuration).SetEase(EaseTypeHide).SetDelay(Random.Range(0, maxRandomDelay));

            }
            yield return new WaitForSeconds(transitionDuration);
        }

        public void KillTweens()
        {
            foreach (var obj in _buttons)
            {
                obj.transform.DOKill();
            }
        }
    }
}
