/*
 * Builds a JPG address from the loader's base URL and a picture ID, downloads it in a coroutine,
 * and puts the texture on the UITexture when no error occurs.
 */
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using System.Collections;

/// <summary>
/// 顯示公告圖片
/// </summary>
public class LikeAbilityAnnPicObj : MonoBehaviour {
	
	public UITexture m_AnnTexture;
    public DB_SPMAP_DATA[] m_SPMapDatas;
	
	private string m_PicURL = "";
	
    /// <summary>
    /// 顯示圖片
    /// </summary>
    public void SetPic(string annPicID)
    {        
    	m_PicURL = GData.wwwResLoader.URL + "AnnouncePic/" + annPicID + ".jpg";
        
        // Stopping earlier coroutines first keeps a slower previous download from overwriting the
        // newer picture.
        StopAllCoroutines();
        StartCoroutine("GetPic");
    }
    
    IEnumerator GetPic()
    {
        WWW www = new WWW(m_PicURL);
        yield return www;

        // If the download fails, the texture that was showing before stays in place.
        if (www.error == null)
        {
            m_AnnTexture.mainTexture = www.texture;
        }
    }
}
