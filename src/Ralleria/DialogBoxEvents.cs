/*
 * Holds Inspector-set Yes/No/Cancel events and opens LinkedDialogBox with them as the button
 * actions.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ralleria
{
    public class DialogBoxEvents : MonoBehaviour
    {
        public DialogBox LinkedDialogBox;

        public UnityEvent Yes;
        public UnityEvent No;
        public UnityEvent Cancel;


        public void Show()
        {
            // Passing each event's Invoke ties a button to its matching UnityEvent.
            LinkedDialogBox.Show(Yes.Invoke, No.Invoke, Cancel.Invoke);
        }
    }
}
