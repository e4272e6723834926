using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Tasks.Base;
using Oblefen.Tasks;

/// <summary>
/// The title screen. Its start button logs in with the web account (or the default one) on the
/// server that GData.webSetID names, or the first server of the _CONNECTION_ table.
/// </summary>
public class TitleWnd : MonoBehaviour
{
    const string DEFAULT_ACCOUNT = "guest";

    public GameObject StartBtn;

    void Start()
    {
        UIEventListener.Get(StartBtn).onClick += OnStartBtn;
    }

    void OnStartBtn(GameObject go)
    {
        Login(string.Empty);
    }

    /// <summary>The iOS channel SDK's log-in result: the access token the account check carries.</summary>
    public void BLGameSdkLoginIOS(string result)
    {
        Login(result);
    }

    void Login(string pAccessToken)
    {
        TitleTask task = GData.GetTask(TaskType.TitleTask) as TitleTask;
        if (task == null)
            return;
        StartBtn.SetActive(false);

        uint uSid;
        if (!uint.TryParse(GData.webSetID, out uSid) || _GAMEDATA_<uint, _CONNECTION_>.GetData(uSid) == null)
            uSid = _GAMEDATA_<uint, _CONNECTION_>.GetDataList()[0].id;
        string pAccount = GData.webAccount != string.Empty ? GData.webAccount : DEFAULT_ACCOUNT;
        task.C2A_RequestConnect(uSid, pAccount, GData.webTime, GData.webTicket, 0, pAccessToken);
    }
}
