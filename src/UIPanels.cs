using UnityEngine;

/// <summary>
/// The menu scene's root panels, for the console's cheat and intro commands.
/// </summary>
public class UIPanels : SingletonBehaviour<UIPanels>
{
    public GameObject Cheat;
    public GameObject IntroRootObject;
    public GameObject MenuRootObject;
}
