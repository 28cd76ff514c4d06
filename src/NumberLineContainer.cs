/*
 * Section box in a number-line row that shows a count either as text, written to every entry of
 * Texts, or as object children under ObjectRoot; the two representation methods toggle ObjectRoot
 * and TextRoot so exactly one is active.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class NumberLineContainer : MonoBehaviour
    {
        public TextMeshProUGUI[] Texts;
        public GameObject ObjectRoot;
        public GameObject TextRoot;
        
        public void SetText(string textToBeSet)
        {
            foreach (var t in Texts)
            {
                t.text = textToBeSet;
            }            
        }
        
        public void ObjectRepresentation()
        {
            ObjectRoot.SetActive(true);
            TextRoot.SetActive(false);
        }
        
        public void TextRepresentation()
        {
            ObjectRoot.SetActive(false);
            TextRoot.SetActive(true);
        }
    }
}
