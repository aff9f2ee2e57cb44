/*
 * Confirmation popup: Show activates it, sets both labels and binds the two callbacks to the
 * button click listeners, while Hide only deactivates it and leaves those handlers bound.
 */
using UnityEngine;

public class StartUpConfirmDialog : MonoBehaviour {

    public UILabel lbl_title;
    public UILabel lbl_tips;

    public GameObject btn_ok;
    public GameObject btn_cancel;

    public void Show(string title, string tips, UIEventListener.VoidDelegate ok_callback,
                         UIEventListener.VoidDelegate cancel_callback) {

        this.gameObject.SetActive(true);

        this.lbl_title.text = title;
        this.lbl_tips.text = tips;

        // Assigning with = replaces any handler from an earlier Show, so repeated calls don't
        // stack callbacks, and passing null removes the click handler.
        UIEventListener.Get(btn_ok).onClick = ok_callback;
        UIEventListener.Get(btn_cancel).onClick = cancel_callback;

    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }
}
