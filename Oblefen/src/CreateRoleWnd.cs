using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Names the new account's role: the server's random name fills the field, the random button
/// asks for another, OK creates the role (the reply, M2C_CreateRole, opens the main window).
/// </summary>
public class CreateRoleWnd : MonoBehaviour
{
    public UIInput m_NameInput;
    public GameObject m_RandomBtn;
    public GameObject m_OKBtn;

    void Start()
    {
        UIEventListener.Get(m_RandomBtn).onClick += OnRandom;
        UIEventListener.Get(m_OKBtn).onClick += OnOK;
    }

    public void ObjShow(bool bShow)
    {
        NGUITools.SetActive(gameObject, bShow);
        if (bShow && m_NameInput.text == string.Empty)
            OnRandom(null);
    }

    /// <summary>M2C_RandomName's name.</summary>
    public void SetName(string pName)
    {
        m_NameInput.text = pName;
    }

    void OnRandom(GameObject go)
    {
        NetworkTask.PostPacket(new C2M_RandomName());
    }

    void OnOK(GameObject go)
    {
        string pName = m_NameInput.text;
        if (pName == string.Empty || _GAMEDATA_.IsFilterWord(pName) || _GAMEDATA_.IsReservedWord(pName))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(5605), null, false);
            return;
        }
        C2M_CreateRole packet = new C2M_CreateRole();
        packet.pName = pName;
        NetworkTask.PostPacket(packet);
    }
}
