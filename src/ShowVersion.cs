/*
 * Writes Application.version through Format into the sibling Text; it runs in OnValidate, so it
 * updates when edited in the Editor, not at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowVersion : MonoBehaviour
{
    public string Format = "v{0}";

    void OnValidate()
    {
        if (GetComponent<Text>())
            GetComponent<Text>().text = string.Format(Format, Application.version);
    }
}
