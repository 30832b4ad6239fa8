using UnityEngine;

/// <summary>
/// Ana menüde animasyon scripti..
/// </summary>
public class Menu : MonoBehaviour {

    private Animator animator;

    /// <summary>
    /// Each property maps to an Animator bool whose name must match the controller. The level menu
    /// uses "IsLevelOpen".
    /// </summary>
    public bool IsGarajOpen
    {
        get { return animator.GetBool("IsGarajOpen"); }
        set { animator.SetBool("IsGarajOpen", value); }
    }

    public bool IsMainMenuOpen
    {
        get { return animator.GetBool("IsMainMenuOpen"); }
        set { animator.SetBool("IsMainMenuOpen", value); }
    }

    public bool IsLevelMenuOpen
    {
        get { return animator.GetBool("IsLevelOpen"); }
        set { animator.SetBool("IsLevelOpen", value); }
    }

    public void Awake()
    {
        animator = GetComponent<Animator>();

        // tam ekran yapmak için menu eklenecek objede yapılıyor, canvas kamera eğer menuyü çağırıyorsa
        RectTransform rt = GetComponent<RectTransform>();
        // With stretched anchors, zero offsets make the rect fill its parent.
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);
    }

}
