using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// One rotating announcement banner of the shop; its picture is named after the announcement's
/// pUrl (BUYPOINT, ACCCHARGE, DRAWFORSHOP).
/// </summary>
public class ShopBannerObj : MonoBehaviour
{
    public UISprite m_BannerPic;

    public DB_Announces_DATA m_AnnounceData;

    public void SetData(DB_Announces_DATA AnnounceData)
    {
        m_AnnounceData = AnnounceData;
        m_BannerPic.LoadAndSetIconExbyAtlas("banner_" + AnnounceData.pUrl, "ui08", true);
    }
}
