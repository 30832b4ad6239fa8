/*
 * Public click handler that shows CConsole when invoked.
 */
using UnityEngine;

public class CConsoleButton : MonoBehaviour {
    public void Click() {
        CConsole.Show();
    }
}
