/*
 * Invokes the enter and exit events when a collider enters or leaves this trigger, only while the
 * component is enabled and, if tag is not empty, only for objects carrying that tag.
 */
using UnityEngine;
using UnityEngine.Events;

public class ColliderTrigger : MonoBehaviour
{
    public string tag = string.Empty;

    public UnityEvent enter;
    public UnityEvent exit;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (!enabled)
        {
            return;
        }

        if (tag != string.Empty && tag != other.gameObject.tag)
        {
            return;
        }

        enter.Invoke();
    }

    private void OnTriggerExit(Collider other)
    {
        if (!enabled)
        {
            return;
        }

        if (tag != string.Empty && tag != other.gameObject.tag)
        {
            return;
        }

        exit.Invoke();
    }
}
