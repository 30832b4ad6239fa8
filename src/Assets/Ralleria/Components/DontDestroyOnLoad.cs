/*
 * Keeps this GameObject alive across scene loads, first detaching it to the scene root when
 * MoveToRoot is set.
 */
using UnityEngine;

namespace Assets.Ralleria.Components
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        [Information("Oyun Kapanana kadar Objenin\n yok olmamasını sağlar")]
        public bool MoveToRoot = true;
        void Awake()
        {
            // DontDestroyOnLoad only acts on root objects, so a child has to be unparented first.
            if (MoveToRoot)
                transform.parent = null;
            DontDestroyOnLoad(gameObject);
        }
    }
}
