using UnityEngine;

/// <summary>
/// A note shown above a field in the inspector.
/// </summary>
public class InformationAttribute : PropertyAttribute
{
    public readonly string Text;

    public InformationAttribute(string text)
    {
        Text = text;
    }
}
