/*
 * Scene-level entry point for popups. Awake publishes this object as Instance and calls
 * MetaManager.Instance.Init(false), and the popup prefab is instantiated under this object only on
 * the first ShowPopup call. Both overloads then forward to that PopupCtrl.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupMgr : MonoBehaviour
{
    //==========================================================
    //                    Public Field
    //==========================================================
    public GameObject PopupPrefab;
    public static PopupMgr Instance
    {
        get;
        private set;
    }
    //==========================================================
    //                    Public Method
    //==========================================================
    public void ShowPopup(
        int TitleId, int InfoId,
        int EnterBtnId, UnityAction EnterBtnCollback)
    {
        if (MyPopupCtrl == null)
        {
            Init();
        }
        MyPopupCtrl.ShowPopup(TitleId, InfoId, EnterBtnId, EnterBtnCollback);
    }

    public void ShowPopup(
        int TitleId, int InfoId,
        int LeftBtnId, int RightBtnId,
        UnityAction LeftBtnCollback, UnityAction RightBtnCollback )
    {
        if (MyPopupCtrl == null)
        {
            Init();
        }
        MyPopupCtrl.ShowPopup(TitleId, InfoId, LeftBtnId, RightBtnId, LeftBtnCollback, RightBtnCollback);
    }

    //==========================================================
    //                    Private Method
    //==========================================================
    PopupCtrl MyPopupCtrl;
    private void Init()
    {
        GameObject go = Instantiate(PopupPrefab, transform);
        // The PopupCtrl must sit on the prefab's root, because GetComponent looks only at that
        // object.
        MyPopupCtrl = go.GetComponent<PopupCtrl>();
    }

    private void Awake ()
    {
        Instance = this;	
        MetaManager.Instance.Init( false );
	}

    private void OnDestroy()
    {
        // A later PopupMgr overwrites Instance in its own Awake, and until then Instance stays
        // null.
        Instance = null;
    }
}
