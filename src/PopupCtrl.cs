/*
 * Drives one popup panel, which is shown and hidden by scaling its RectTransform to one or zero
 * rather than by deactivating it. Each ShowPopup overload picks a one-button or two-button layout,
 * fills the texts from TextContentMeta ids, and rewires the visible buttons so that a click first
 * hides the popup and then runs the optional callback. Awake must run before any ShowPopup call,
 * because it caches the RectTransform that both overloads scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupCtrl : MonoBehaviour
{
    //==========================================================
    //                    Public Field
    //==========================================================
    public Text TitleText;
    public Text InfoText;

    public Button EnterBtn;
    public Text EnterBtnText;

    public Button LeftBtn;
    public Text LeftBtnText;

    public Button RightBtn;
    public Text RightBtnText;

    public Button CloseBtn;

    //==========================================================
    //                    Public Method
    //==========================================================
    public void ShowPopup(
        int TitleId, int InfoId, 
        int EnterBtnId, UnityAction EnterBtnCollback )
    {
        PopupTf.localScale = Vector3.one;
        // Passing int.MaxValue moves the panel to the end of its parent's children, so it draws
        // above its siblings.
        PopupTf.SetSiblingIndex(int.MaxValue);

        EnterBtn.gameObject.SetActive(true);
        LeftBtn.gameObject.SetActive(false);
        RightBtn.gameObject.SetActive(false);
        TitleText.text = TextContentMeta.GetText( TitleId );
        InfoText.text = TextContentMeta.GetText(InfoId);
        EnterBtnText.text = TextContentMeta.GetText(EnterBtnId);
        // Removing the old listeners stops callbacks from earlier calls from piling up, and
        // ClosePopup is added first so it runs before the caller's callback.
        EnterBtn.onClick.RemoveAllListeners();
        EnterBtn.onClick.AddListener(ClosePopup);
        if (EnterBtnCollback != null)
        {
            EnterBtn.onClick.AddListener(EnterBtnCollback);
        }
    }

    public void ShowPopup(
        int TitleId, int InfoId,
        int LeftBtnId, int RightBtnId,
        UnityAction LeftBtnCollback, UnityAction RightBtnCollback)
    {
        PopupTf.localScale = Vector3.one;
        PopupTf.SetSiblingIndex(int.MaxValue);

        EnterBtn.gameObject.SetActive(false);
        LeftBtn.gameObject.SetActive(true);
        RightBtn.gameObject.SetActive(true);
        TitleText.text = TextContentMeta.GetText(TitleId);
        InfoText.text = TextContentMeta.GetText(InfoId);

        LeftBtnText.text = TextContentMeta.GetText(LeftBtnId);
        LeftBtn.onClick.RemoveAllListeners();
        LeftBtn.onClick.AddListener(ClosePopup);
        if (LeftBtnCollback != null)
        {
            LeftBtn.onClick.AddListener(LeftBtnCollback);
        }

        RightBtnText.text = TextContentMeta.GetText(RightBtnId);
        RightBtn.onClick.RemoveAllListeners();
        RightBtn.onClick.AddListener(ClosePopup);
        if (RightBtnCollback != null)
        {
            RightBtn.onClick.AddListener(RightBtnCollback);
        }
    }

    //==========================================================
    //                    Private Method
    //==========================================================
    private void ClosePopup()
    {
        PopupTf.localScale = Vector3.zero;
    }

    private RectTransform PopupTf;
    private void Awake ()
    {
        PopupTf = GetComponent<RectTransform>();
        // The close button is wired once here and only hides the popup, with no caller callback.
        CloseBtn.onClick.AddListener(ClosePopup);
    }
}
