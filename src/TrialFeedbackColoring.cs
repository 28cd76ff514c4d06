/*
 * Colors a set of UI objects to show whether an answer was right. Each ColorableObject holds a
 * target object and its neutral, correct and incorrect colors. TrialFeedbackColoring applies one
 * choice to all of them through Utils.ColorUIObject. An answer event colors them by correctness,
 * and ResetObjectColors returns each to its neutral color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    [System.Serializable]
    public class ColorableObject
    {
        public GameObject ColorableGameObject;
        public Color NeutralColor;
        public Color CorrectColor;
        public Color IncorrectColor;

        public void ColorObject(bool correct)
        {
            Utils.ColorUIObject(correct ? CorrectColor : IncorrectColor, ColorableGameObject);
        }

        /// <summary>
        /// Lets a caller apply any color instead of one of the three stored ones.
        /// </summary>
        public void ColorObject(Color color)
        {
            Utils.ColorUIObject(color, ColorableGameObject);
        }

        public void ResetColor()
        {
            Utils.ColorUIObject(NeutralColor, ColorableGameObject);
        }

    }
    public class TrialFeedbackColoring : MonoBehaviour
    {
        public ColorableObject[] ColorableGameObjects;
        /// <summary>
        /// The trial and answer are not used; only the correctness flag picks the color.
        /// </summary>
        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer answer, bool correct)
        {
            ColorObjects(correct);
        }

        public void ColorObjects(bool correct)
        {

            foreach (var i in ColorableGameObjects)
            {
                i.ColorObject(correct);
            }
        }

        public void ColorObjects(Color color)
        {

            foreach (var i in ColorableGameObjects)
            {
                i.ColorObject(color);
            }
        }

        public void ResetObjectColors()
        {

            foreach (var i in ColorableGameObjects)
            {
                i.ResetColor();
            }
        }
    }
}
