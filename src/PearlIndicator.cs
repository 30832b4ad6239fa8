/*
 * Rewrites the attached Text with the pearl count once per second, starting at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PearlIndicator : MonoBehaviour {
    Text text;

    private void Start() {
        text = GetComponent<Text>();
        InvokeRepeating("Tick", 0, 1);
    }

    void Tick () {
        // Pattern 0,0 groups thousands with at least two digits: 1234 shows as 1,234 and 5 as 05.
        text.text = string.Format("{0:0,0}", Database.Instance.Pearl);
	}
}
