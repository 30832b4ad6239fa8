/*
 * Close hides this screen's object and then turns on the main canvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstScreenController : MonoBehaviour {

    public Canvas mainCanvas;

    public void Close()
    {
       
        this.gameObject.SetActive(false);
        this.mainCanvas.enabled = true;
    }
}
