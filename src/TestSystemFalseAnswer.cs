/*
 * On a wrong-answer click, marks the active test waiting, schedules its FalseAnswer after three
 * seconds, and tints this answer red and the sibling correct answer green.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestSystemFalseAnswer : MonoBehaviour
{
    TestSystem ts;
    Button btn;
    Image img,imgTrue;
    // Start is called before the first frame update
    void Start()
    {
        btn = GetComponent<Button>();
        img = GetComponent<Image>();
        imgTrue = transform.parent.GetComponentInChildren<TestSystemTrueAnswer>().gameObject.GetComponent<Image>();
        btn.onClick.AddListener(() =>
        {
            ts = TestSystem.ActiveTest;
            if (ts.waiting)
                return;
            ts.waiting = true;
            ts.Invoke("FalseAnswer", 3);
            // Subtracting opacity from alpha gives translucency: opacity 0.3 leaves alpha 0.7.
            img.color = Color.red - new Color(0,0,0,ts.opacity);
            imgTrue.color = Color.green - new Color(0,0,0,ts.opacity);
        });
    }
}
