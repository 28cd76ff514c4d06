/*
 * Drives the scene-side view of a balance-scale task: it builds the candidate weight boxes for
 * each pan from a trial, mirrors the player's current four-part answer as box stacks and pan
 * labels, highlights the pan being edited, and colors and tilts the scale after an answer. Init
 * resets the view and then fills the two option lists from trial.Items[1] and trial.Items[3].
 * UpdateContent is called next, with items ordered left x, left y, right x, right y. Reset
 * destroys what Init created, and KillTweens stops the tilt tween started in
 * OnTrialAnswerRegistered.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ES3Types;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ScaleWorldTaskContentManager : BaseWorldTaskContentManager
    {
        public ScaleWorldTaskScaleSideMultiplicationContent LeftSideMultiplicationContent;
        public ScaleWorldTaskScaleSideMultiplicationContent RightSideMultiplicationContent;
        public GameObject ScaleRotator;
        public GameObject LockIcon, UnlockIcon;
        public Image LeftBowlLight;
        public TextMeshProUGUI LeftBowlLightText;
        public Image RightBowlLight;
        public TextMeshProUGUI RightBowlLightText;
        public Color BowlLightSelected, BowlLightSelectedTextColor;
        public Color BowlLightNotSelected, BowlLightNotSelectedTextColor;
        public Color LockUnlocked, CorrectAnswer, CorrectAnswerTextColor, IncorrectAnswer, IncorrectAnswerTextColor;
        public Image LockLight;
        /// <summary>
        /// Tilt angle in degrees about the z axis, used after a wrong answer; its sign picks which
        /// pan goes down.
        /// </summary>
        public float ScaleRotationAmount = 35;
        public GameObject BoxPrefab;
        public Transform LeftSideWeightOptionsRoot, RightSideWeightOptionsRoot;
        /// <summary>
        /// Option boxes are created in Init and belong to this object; Reset destroys them and
        /// clears both lists so a new trial starts with none.
        /// </summary>
        private List<ScaleWorldTaskBox> _leftSideWeightOptions = new List<ScaleWorldTaskBox>();
        private List<ScaleWorldTaskBox> _rightSideWeightOptions = new List<ScaleWorldTaskBox>();

        public override void Init(Trial trial)
        {
            base.Init(trial);
            // Reset runs before repopulating so boxes left from an earlier trial are destroyed
            // instead of piling up under the option roots.
            Reset();

            // Slot 1 holds the left pan's y options. The null-conditionals cover a null Items
            // array or null entry, but trial.Items must still have at least two elements, or
            // indexing throws.
            if (trial.Items?[1]?.Items != null && trial.Items[1].Items.Length > 0)
            {
                foreach (var item in trial.Items[1].Items)
                {
                    var instance = Instantiate(BoxPrefab, LeftSideWeightOptionsRoot);
                    var swtb = instance.GetComponent<ScaleWorldTaskBox>();
                    swtb.UpdateLabel(item.Content);
                    _leftSideWeightOptions.Add(swtb);
                }
            }


            // Slot 3 holds the right pan's y options, built the same way as the left ones under
            // their own root.
            if (trial.Items?[3]?.Items != null && trial.Items[3].Items.Length > 0)
            {
                foreach (var item in trial.Items[3].Items)
                {
                    var instance = Instantiate(BoxPrefab, RightSideWeightOptionsRoot);
                    var swtb = instance.GetComponent<ScaleWorldTaskBox>();
                    swtb.UpdateLabel(item.Content);
                    _rightSideWeightOptions.Add(swtb);
                }
            }
        }

        public override IEnumerator Display(float transitionDuration = 0.25f)
        {
            return base.Display(transitionDuration);
        }

        public void Reset()
        {
            LeftBowlLight.color = BowlLightNotSelected;
            LeftBowlLightText.color = BowlLightNotSelectedTextColor;
            LeftBowlLightText.text = "";

            RightBowlLight.color = BowlLightNotSelected;
            RightBowlLightText.color = BowlLightNotSelectedTextColor;
            RightBowlLightText.text = "";

            LockLight.color = BowlLightNotSelected;

            // Levels the scale again after a tilt from earlier feedback.
            ScaleRotator.transform.rotation = Quaternion.Euler(Vector3.zero);
            UnlockIcon.SetActive(false);
            LockIcon.SetActive(true);

            // A count of zero empties both box stacks; the label text is irrelevant then.
            LeftSideMultiplicationContent.UpdateBoxes(0, "");
            RightSideMultiplicationContent.UpdateBoxes(0, "");

            foreach (var leftWeight in _leftSideWeightOptions)
            {
                Destroy(leftWeight.gameObject);
            }

            foreach (var rightWeight in _rightSideWeightOptions)
            {
                Destroy(rightWeight.gameObject);
            }

            _leftSideWeightOptions.Clear();
            _rightSideWeightOptions.Clear();
        }

        /// <summary>
        /// Expects left x, left y, right x, right y, where any slot may be null while unchosen; x
        /// becomes a box count and y the box label. For example ["3","5",null,"2"] gives three
        /// boxes labeled "5" on the left, no boxes on the right, and the pan texts "3 · 5" and "_ ·
        /// 2".
        /// </summary>
        public void UpdateContent(TrialItem[] currentItems)
        {
            if (currentItems.Length != 4)
            {
                Debug.LogError("Tried to update scale input with incorrect items! Aborting.");
                return;
            }

            // TryParse leaves 0 for null or non-numeric content, so an unchosen x shows an empty
            // stack instead of throwing.
            int.TryParse(currentItems[0]?.Content, out int lsxContent);
            int.TryParse(currentItems[2]?.Content, out int rsxContent);

            string lsyContent = currentItems[1] != null ? currentItems[1].Content : "_";
            string rsyContent = currentItems[3] != null ? currentItems[3].Content : "_";


            LeftSideMultiplicationContent.UpdateBoxes(lsxContent, lsyContent);
            RightSideMultiplicationContent.UpdateBoxes(rsxContent, rsyContent);

            string lLightLabelX = currentItems[0] != null ? currentItems[0].Content : "_";
            string lLightLabelY = currentItems[1] != null ? currentItems[1].Content : "_";
            string rLightLabelX = currentItems[2] != null ? currentItems[2].Content : "_";
            string rLightLabelY = currentItems[3] != null ? currentItems[3].Content : "_";

            LeftBowlLightText.text = lLightLabelX + " · " + lLightLabelY;
            RightBowlLightText.text = rLightLabelX + " · " + rLightLabelY;

            // Option box labels end in " kg", so the comparison adds the suffix: a box labeled "5
            // kg" is selected when the y content is "5". A null y leaves that pan's selection
            // unchanged.
            string weightUnitSuffix = " kg";
            if (currentItems[1] != null)
            {
                foreach (var swtb in _leftSideWeightOptions)
                {
                    swtb.SetSelected(swtb.Label.text == (currentItems[1].Content + weightUnitSuffix));
                }
            }
            if (currentItems[3] != null)
            {
                foreach (var swtb in _rightSideWeightOptions)
                {
                    swtb.SetSelected(swtb.Label.text == (currentItems[3].Content + weightUnitSuffix));
                }
            }
        }

        /// <summary>
        /// Colors the pan being edited as selected and the other as not selected; true means the
        /// right pan.
        /// </summary>
        public void SetScaleSide(bool isRightSide)
        {

            if (isRightSide)
            {
                LeftBowlLight.color = BowlLightNotSelected;
                LeftBowlLightText.color = BowlLightNotSelectedTextColor;
                RightBowlLight.color = BowlLightSelected;
                RightBowlLightText.color = BowlLightSelectedTextColor;
            }
            else
            {
                LeftBowlLight.color = BowlLightSelected;
                LeftBowlLightText.color = BowlLightSelectedTextColor;
                RightBowlLight.color = BowlLightNotSelected;
                RightBowlLightText.color = BowlLightNotSelectedTextColor;
            }

        }

        public override void TrialFeedback(bool correct, float duration, TrialAnswer answer)
        {
            base.TrialFeedback(correct, duration);

            // The coroutine applies the colors at once; its wait afterwards changes nothing more.
            StartCoroutine(TrialFeedBackRoutine(correct, duration));
        }

        /// <summary>
        /// Writes each pan's product into its label, such as "3 · 5 = 15", from the submitted input
        /// item; all four contents must parse as integers, or int.Parse throws. A correct answer
        /// leaves the scale level.
        /// </summary>
        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            int lLeft = int.Parse(answer.LatestInput.Item.Items[0].Content) * int.Parse(answer.LatestInput.Item.Items[1].Content);
            int lRight = int.Parse(answer.LatestInput.Item.Items[2].Content) * int.Parse(answer.LatestInput.Item.Items[3].Content);

            LeftBowlLightText.text = string.Format("{0} · {1} = {2}", answer.LatestInput.Item.Items[0].Content, answer.LatestInput.Item.Items[1].Content, lLeft);
            RightBowlLightText.text = string.Format("{0} · {1} = {2}", answer.LatestInput.Item.Items[2].Content, answer.LatestInput.Item.Items[3].Content, lRight);

            if (correct)
            {
                return;
            }

            // The tilt depends on AnswerItem's products. If left exceeds right, the scale rotates
            // by +ScaleRotationAmount over 0.25 seconds; otherwise, equal products included, it
            // rotates by the negative amount.
            int aLeft = int.Parse(answer.LatestInput.AnswerItem.Items[0].Content) * int.Parse(answer.LatestInput.AnswerItem.Items[1].Content);
            int aRight = int.Parse(answer.LatestInput.AnswerItem.Items[2].Content) * int.Parse(answer.LatestInput.AnswerItem.Items[3].Content);

            if (aLeft > aRight)
            {
                ScaleRotator.transform.DORotateQuaternion(Quaternion.Euler(Vector3.forward * ScaleRotationAmount), 0.25f);
            }
            else
            {
                ScaleRotator.transform.DORotateQuaternion(Quaternion.Euler(Vector3.forward * -ScaleRotationAmount), 0.25f);
            }
        }

        /// <summary>
        /// Swaps the lock for the unlock icon and paints both pans and the lock light in the
        /// correct or incorrect colors.
        /// </summary>
        public IEnumerator TrialFeedBackRoutine(bool correct, float duration)
        {

            UnlockIcon.SetActive(true);
            LockIcon.SetActive(false);

            var color = correct ? CorrectAnswer : IncorrectAnswer;
            var textColor = correct ? CorrectAnswerTextColor : IncorrectAnswerTextColor;

            LeftBowlLight.color = color;
            LeftBowlLightText.color = textColor;
            RightBowlLight.color = color;
            RightBowlLightText.color = textColor;
            LockLight.color = color;
            yield return new WaitForSeconds(duration);
        }

        public override IEnumerator Hide(float transitionDuration = 0.25F)
        {
            return base.Hide(transitionDuration);
        }

        public override void DeInit()
        {
            base.DeInit();
        }

        public override void KillTweens()
        {
            base.KillTweens();
            // Stops any tilt tween still running on ScaleRotator.
            ScaleRotator.transform.DOKill();
        }
    }
}
