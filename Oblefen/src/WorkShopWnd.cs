using System;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// The workshop screen: one row per _WORKSHOPDATA_ tech with the player's level in it (1 once
/// researched, GData.PlayerParams.m_TechDatas) and the free tech points; a row opens m_WorkShopMenu,
/// whose button researches the tech, and the reset button resets the player's techs.
/// </summary>
public class WorkShopWnd : MonoBehaviour
{
    public WorkShopMenu m_WorkShopMenu;
    public UILabel[] m_TechLabels;
    public UILabel m_PointLabel;
    public GameObject m_ResetBtn;

    void Start()
    {
        foreach (UILabel label in m_TechLabels)
            UIEventListener.Get(label.gameObject).onClick += OnClickTech;
        UIEventListener.Get(m_ResetBtn).onClick += OnClickReset;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            MainScreen.self.ChangeTitleAndBg(1104, "mainscreen_title_blue", string.Empty, string.Empty);
            m_WorkShopMenu.gameObject.SetActive(false);
            UpdateData();
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void UpdateData()
    {
        List<_WORKSHOPDATA_> techs = _WORKSHOPDATA_.GetDataList();
        for (int i = 0; i < m_TechLabels.Length; i++)
        {
            _WORKSHOPDATA_ data = i < techs.Count ? techs[i] : null;
            m_TechLabels[i].gameObject.SetActive(data != null);
            m_TechLabels[i].text = data != null ? data.pName + " " + string.Format(_STRINGDATA_.GetString(179), GetLevel(data)) : string.Empty;
        }
        m_PointLabel.text = string.Format(_STRINGDATA_.GetString(1105), GData.PlayerParams.GetTechPoint() - GData.PlayerParams.GetUsedTechPoint());
    }

    /// <summary>The player's level of the tech: 1 once researched, else 0.</summary>
    public static int GetLevel(_WORKSHOPDATA_ data)
    {
        return GData.PlayerParams.m_TechDatas.ContainsKey(data.id) ? 1 : 0;
    }

    void OnClickTech(GameObject obj)
    {
        int index = Array.IndexOf(m_TechLabels, obj.GetComponent<UILabel>());
        List<_WORKSHOPDATA_> techs = _WORKSHOPDATA_.GetDataList();
        if (index >= 0 && index < techs.Count)
            m_WorkShopMenu.Open(techs[index]);
    }

    void OnClickReset(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_TechReset());
    }
}
