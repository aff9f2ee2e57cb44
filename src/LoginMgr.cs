/*
 * Handles account login and moves to the main scene. Login sends credentials plus the device id as
 * JSON through NetworkClient, and LoginDispose routes the result tag to either LoginSucceed or an
 * error popup. LoginSucceed parses the reply into PlayerData before loading the next scene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LoginMgr : MonoBehaviour
{
    public void AccountLogin ()
    {
        bool isLogined = true;
        if (isLogined) {
            LoginSucceed (string.Empty);
        } else {
            Login (" ", " ", " ", "0", "login_account");
        }
    }

    private void Login (string Pass, string Token, string Fbid, string UserId, string FaceName)
    {
        // The device id comes from SystemInfo; the other three values are passed in by the caller.
        LoginInfoReceive _reqData = new LoginInfoReceive () {
            pass = Pass,
            token = Token,
            fbid = Fbid,
            deviceId = SystemInfo.deviceUniqueIdentifier
        };
        string LoginReceiveJson = JsonUtility.ToJson (_reqData);
        NetworkClient.Instance.NetworkRequest (UserId, FaceName, LoginReceiveJson, LoginDispose);
    }

    private void LoginDispose (int Tag, string LoginReceiveJson)
    {
        // Tag 0 means success; tags 1, 2 and 9 each show their own popup, and tag 9's popup is
        // given AccountLogin as its callback so that choice starts login again. Any other tag only
        // logs a warning.
        switch (Tag) {
        case 0:
            LoginSucceed (LoginReceiveJson);
            break;
        case 1:
            PopupMgr.Instance.ShowPopup (3004, 3004, 5028, null);
            break;
        case 2:
            PopupMgr.Instance.ShowPopup (3005, 3005, 5026, null);
            break;
        case 9:
            PopupMgr.Instance.ShowPopup (3002, 3002, 5026, 5027, null, AccountLogin);
            break;
        default:
            Debug.LogWarning ("Network Return State Error!!!");
            break;
        }
    }

    private void LoginSucceed (string LoginReceiveJson)
    {
        // An empty reply falls back to the LogInfo text asset in Resources.
        if (string.IsNullOrEmpty (LoginReceiveJson))
            LoginReceiveJson = Resources.Load<TextAsset>("LogInfo").text;
        Debug.Log("LoginReceiveJson : " + LoginReceiveJson);

        LoginInfoBack _loginBack = JsonUtility.FromJson<LoginInfoBack> (LoginReceiveJson);
        Debug.Log("UserData.state : " + _loginBack.state);
        // Filled before the scene load so components in the new scene that read PlayerData at
        // startup see this user's data.
        PlayerData.Instance.Init (_loginBack.userData);

        SceneManager.LoadScene ("MainGameUI");
    }
}
