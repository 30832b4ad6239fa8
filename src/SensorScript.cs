using UnityEngine;

/// <summary>
/// The bus's parking sensor; mute silences its sound.
/// </summary>
public class SensorScript : MonoBehaviour
{
    public bool mute;

    private void Update()
    {
        AudioSource ses = GetComponent<AudioSource>();
        if (ses)
            ses.mute = mute;
    }
}
