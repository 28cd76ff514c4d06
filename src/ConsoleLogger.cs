using UnityEngine;
using WELVAZA;

public class ConsoleLogger : MonoBehaviour
{
    [SerializeField] private GameEvent _logToConsoleEvent;
    [SerializeField] private string _logMessage;
    private void Awake()
    {
    }

    /// <summary>
    /// _logMessage is a format string; unused placeholders are ignored, but an index above {3}
    /// throws FormatException.
    /// </summary>
    public void Log(string par1 = "", string par2 = "", string par3 = "", string par4 = "")
    {
        if (_logToConsoleEvent != null)
        {
            _logToConsoleEvent.Raise(string.Format(_logMessage, par1, par2, par3, par4));
        }
    }
    /// <summary>
    ///  Launches an event to log a formatted message.
    /// </summary>
    /// <param name="texts"> string array of variables to include into log message as {0} ...</param>
    public void Log(string[] texts)
    {
        if (_logToConsoleEvent != null)
        {
            // The array is passed as the format argument list, so {0}.. map to its entries.
            _logToConsoleEvent.Raise(string.Format(_logMessage, texts));
        }
    }

    /// <summary>
    /// Raises the text as given, without _logMessage.
    /// </summary>
    public void Log(string text)
    {
        if (_logToConsoleEvent != null)
        {
            _logToConsoleEvent.Raise(text);
        }
    }
}
