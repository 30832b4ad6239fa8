/*
 * On a correct-answer click, marks the active test waiting, passes this component to its
 * TrueAnswer, and tints the button green.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestSystemTrueAnswer : MonoBehaviour
{
    public float KacSaniyedeCevapladi;
    TestSystem ts;
    Button btn;
    Image img;
    public int Score = 10;
    // Start is called before the first frame update
    void Start()
    {
        btn = GetComponent<Button>();
        img = GetComponent<Image>();
        btn.onClick.AddListener(() =>
        {
            ts = TestSystem.ActiveTest;
            // Clicks arriving while the test is already waiting do nothing.
            if (ts.waiting)
                return;
            ts.waiting = true;
            ts.TrueAnswer(this);
            img.color = Color.green - new Color(0,0,0,ts.opacity);
        });
    }

}
