/*
 * Pairs a UI Text reference with a string given at construction.
 */
using UnityEngine;
using UnityEngine.UI;

public class SafeText
{
    public Text text;
    public string first;

    public SafeText(Text text, string first)
    {
        this.text = text;
        this.first = first;
    }
}
