/*
 * Loads the scene at SceneIndex in the chosen mode as soon as this component starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


namespace Assets.Ralleria.Components {
    public class AutoSceneLoader : MonoBehaviour {
        public int SceneIndex;
        public LoadSceneMode Mode;

        private void Start() {
            SceneManager.LoadScene(SceneIndex, Mode);
        }
    }
}
