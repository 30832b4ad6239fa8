using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a label together with its initial string.
/// </summary>
public class SafeText
{
    public Text text;
    public string first;

    public SafeText(Text t, string f)
    {
        text = t;
        first = f;
    }
}
