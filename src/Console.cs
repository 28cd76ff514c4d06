/*
 * Spawns a ConsoleTextLine under this object for each logged text. Each line later calls
 * DisplayTimeEnded, which destroys that line's object.
 */
using UnityEngine;

public class Console : MonoBehaviour
{
    public GameObject ConsoleTextLinePrefab;

    public void OnLogToConsole(string text)
    {
        if (ConsoleTextLinePrefab == null)
        {
            Debug.LogError("Console text line prefab not assigned!");
            return;
        }
        
        // The new line is parented to this transform, so it appears inside the console's
        // hierarchy.
        ConsoleTextLine newLine = Instantiate(ConsoleTextLinePrefab, transform).GetComponent<ConsoleTextLine>();
        if (newLine == null)
        {
            Debug.LogError("Console text line prefab does not have a ConsoleTextLine component.");
            return;
        }

        newLine.Init(this, text);
    }

    public void DisplayTimeEnded(GameObject gameObject)
    {
        Destroy(gameObject);
    }
}
