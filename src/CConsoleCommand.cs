/*
 * Registers OnCalled under cmd as an argument-less CConsole action on Awake; an empty cmd
 * registers nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class CConsoleCommand : MonoBehaviour {

    public string cmd;
    public UnityEvent OnCalled;

    private void Awake() {
        if (!string.IsNullOrEmpty(cmd)) {
            CConsole.ActionsNoArg.AddOrChange(cmd, OnCalled.Invoke);
        }
    }
}
