/*
 * Picks one random color per object at wake-up and writes it to the renderer's first shared
 * material after a short real-time delay, on enable and after each quality change the level loader
 * reports.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CarColor : MonoBehaviour
{
    public Color[] carColors;
    private Renderer carRenderer;
    private int index;

    private void Awake()
    {
        carRenderer = gameObject.GetComponent<Renderer>();
        // Chosen once, so every later run reapplies the same color; the integer Range excludes the
        // upper bound.
        index = Random.Range(0, carColors.Length);
        LevelLoader.Instance.QualityChanged += ChangeColor;
    }

    private void OnDestroy()
    {
        // The loader may go with the same scene.
        LevelLoader levelLoader = LevelLoader.Instance;
        if (levelLoader)
            levelLoader.QualityChanged -= ChangeColor;
    }

    private void OnEnable()
    {
        StartCoroutine("ChangeColorCO");
    }

    private void ChangeColor()
    {
        StartCoroutine("ChangeColorCO");
    }

    System.Collections.IEnumerator ChangeColorCO()
    {
        yield return new WaitForSecondsRealtime(0.1f);

        // Setting a shared material's color also affects every renderer using that material.
        carRenderer.sharedMaterials[0].color = carColors[index];
    }
}
