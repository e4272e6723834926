/*
 * Shows an announcement banner. Start puts up a built-in banner for the current country, falling
 * back to the TW one. SetPic replaces it with a JPG downloaded from the resource server and then
 * calls an optional callback.
 */
using Oblefen.Tasks;
using System.Collections;
using UnityEngine;

public class MapAnnPicObj : MonoBehaviour
{
    public UITexture m_AnnTexture;

    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_SPMAP_DATA [] m_SPMapDatas;
    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITYSWITCH_DATA m_ActivityMapData;

    private string m_PicURL;

    public Texture2D m_BannerTW;
    public Texture2D m_BannerJP;
    public Texture2D m_BannerCH;
    public Texture2D m_BannerTI;

    public delegate void OnLoadCallBack();
    public OnLoadCallBack LoadCallBack;

    private void Start()
    {
        if( GData.CheckCountry_JP() )
        {
            m_AnnTexture.mainTexture = m_BannerJP;
        }
        else if( GData.CheckCountry_CH() )
        {
            m_AnnTexture.mainTexture = m_BannerCH;
        }
        else if( GData.CheckCountry_TI() )
        {
            m_AnnTexture.mainTexture = m_BannerTI;
        }
        else
        {
            m_AnnTexture.mainTexture = m_BannerTW;
        }

    }

    public void SetPic( string annPicID, OnLoadCallBack CallBackFunc = null )
    {
        m_PicURL = GData.wwwResLoader.URL +"AnnouncePic/" + annPicID + ".jpg";
        // Stopping earlier loads means only the latest requested picture lands. StartCoroutine
        // runs GetPic up to its first yield on the download, so LoadCallBack is assigned before
        // GetPic reads it.
        StopAllCoroutines();
        StartCoroutine( "GetPic" );
        LoadCallBack = CallBackFunc;
    }

    IEnumerator GetPic()
    {
        WWW www = new WWW( m_PicURL );
        yield return www ;
        // If the download fails, the current banner stays, but the callback still runs.
        if ( www.error == null )
        {
            m_AnnTexture.mainTexture = www.texture;
        }
        if ( LoadCallBack != null )
        {
            LoadCallBack();
        }
    }
}
