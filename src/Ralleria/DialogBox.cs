/*
 * Reusable Yes/No/Cancel dialog: Show activates it and rewires each assigned button to run the
 * given action, if any, and then hide the dialog. The overload taking DialogBoxEvents links that
 * component and lets it call back with its Inspector-set events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ralleria
{
    public class DialogBox : MonoBehaviour
    {
        public Button Yes;
        public Button No;
        public Button Cancel;

        public void Show(DialogBoxEvents e)
        {
            e.LinkedDialogBox = this;
            e.Show();
        }

        public void Show(UnityAction yes, UnityAction no = null, UnityAction cancel = null)
        {

            gameObject.SetActive(true);

            // Each button is optional; unassigned ones are skipped.
            if (Yes)
            {
                // RemoveAllListeners clears only runtime listeners, so actions from earlier Show
                // calls no longer run.
                Yes.onClick.RemoveAllListeners();
                if (yes != null)
                    Yes.onClick.AddListener(yes);
                // Hide is added after the action, so the action runs before the dialog
                // deactivates.
                Yes.onClick.AddListener(Hide);
            }

            if (No)
            {
                No.onClick.RemoveAllListeners();
                if (no != null)
                    No.onClick.AddListener(no);
                No.onClick.AddListener(Hide);
            }

            if (Cancel)
            {
                Cancel.onClick.RemoveAllListeners();
                if (cancel != null)
                    Cancel.onClick.AddListener(cancel);
                Cancel.onClick.AddListener(Hide);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }
}
