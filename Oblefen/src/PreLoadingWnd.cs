/*
 * Loading screen. A coroutine waits for the preload data, then every 15 seconds shows a random
 * hero portrait, an animated hero and a hint string. Download code reports per-URL progress
 * through SetProgress, which adds finished bytes to the partial progress of active downloads to
 * drive the size label and bar. ClearProgress resets that state between runs, and SetNumLabel
 * shows a file count instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN;

public class PreLoadingWnd : MonoBehaviour
{
    public UILabel m_Numlabel;
    public UILabel m_Sizelabel;
    public UISprite m_ExpBar;
	public UISprite m_HeroLargeFace;
    public UILabel m_Hintlabel;
    public GameObject[] m_MoveWnd;
    [HideInInspector]
    public MapHeroObj m_MapHeroObj;
    #region Progress
    public long m_TotalSize = 0;
    long m_lDownloadedSize = 0;
    long m_lDownloadingSize = 0;
    /// <summary>
    /// Both lists are keyed by URL and hold the latest progress and size of each download still
    /// running.
    /// </summary>
    public SortedList<string, float> m_ProgressList = new SortedList<string, float>();
    public SortedList<string, long> m_SizeList = new SortedList<string, long>();
    #endregion
    public enum WND_TYPE
    {
        DOWNLOAD_XML,
        LOAING_XML,
        PATCH,
    }
    public _HEROGROUPDATA_ m_heroGroupData = null;

    void Start()
    {
        m_Numlabel.text = "Loading...";
        StartCoroutine("SetMapHero");
    }

    IEnumerator SetMapHero()
    {
        // Polls once per frame until the preload flag is set, because the hero tables are read
        // below.
        while (!_GAMEDATA_.m_bLoadPreXmlEnd)
        {
            yield return null;
        }
        uint[] RandomHeroList = 
        {
            11001,
            11003,
            11006,
            11008,
            11009,
            11016,
            11024,
            31003,
            31005,
            31007,
            31008,
            51001,
        };
        m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
        m_MapHeroObj.transform.parent = transform;
        m_MapHeroObj.transform.localPosition = new Vector3(-228, -420, -5);
        m_MapHeroObj.transform.eulerAngles = Vector3.zero;
        m_MapHeroObj.transform.localScale = Vector3.one;
        m_MapHeroObj.m_UIAni.gameObject.SetActive(false);

        while (true)
        {
            // Retries a new random pick each frame until an id with a hero group entry is found.
            while ((m_heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(RandomHeroList[Utility.GetRandomInt() % RandomHeroList.Length])) == null)
            {
                yield return null;
            }
            // ModifyFace is passed as the callback and repositions the portrait using the hero's
            // centre offsets.
            m_HeroLargeFace.LoadAndSetIconEx("large", "face", "ResDATA/MERC/" + m_heroGroupData.id.ToString() + "/",
                ModifyFace, m_HeroLargeFace.gameObject, true);

            m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconEx(m_heroGroupData.uSDPicID + "r-00", m_heroGroupData.pPicPath, "ResDATA/MERC_PIC/" + m_heroGroupData.pPicPath + "/",
                ModifyHeroObj, m_MapHeroObj.gameObject, true, true);
            // Hint ids run from 10001 to 10030: a random value of 47 gives 47 % 30 + 10001 =
            // 10018.
            m_Hintlabel.text = _STRINGDATA_.GetString((uint)(Utility.GetRandomInt() % 30 + 10001));
            yield return new WaitForSeconds(15);
        }
    }
    void ModifyFace(object obj)
    {
        if (m_heroGroupData != null)
        {
            m_HeroLargeFace.pivot = UIWidget.Pivot.TopLeft; 
			// With nCenterX 20 and nCenterY -30, the portrait lands at (168, -580, -1).
			m_HeroLargeFace.transform.localPosition = new Vector3(148, -550, -1) + new Vector3(m_heroGroupData.nCenterX, m_heroGroupData.nCenterY, 0);
        }
    }
    void ModifyHeroObj(object obj)
    {
        if (m_heroGroupData != null)
        {
            m_MapHeroObj.m_UIAni.namePrefix = m_heroGroupData.uSDPicID + "r-";
            m_MapHeroObj.m_UIAni.framesPerSecond = 8;
            m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(0, -m_heroGroupData.nOffsetY);
            m_MapHeroObj.m_UIAni.loop = true;
            NGUITools.SetActive(m_MapHeroObj.gameObject, true);
        }
    }

    public void SetTYPE(WND_TYPE type)
    {
        if (type == WND_TYPE.DOWNLOAD_XML)
        {
            m_Numlabel.text = "Loading...";
        }
        else if (type == WND_TYPE.LOAING_XML)
        {
            m_Numlabel.text = "Loading FINISH";
        }
        else if (type == WND_TYPE.PATCH)
        {
           m_Numlabel.text = _STRINGDATA_.GetString(22);
        }
    }
    public void SetNumLabel(int comploading, int totalloading)
    {
        m_Numlabel.text = _STRINGDATA_.GetString(24) + " " + comploading.ToString() + "/" + totalloading.ToString();
        // The bar fills with the completed share: 3 of 12 gives level 25 and fillAmount 0.25.
        float level = comploading * 100f / totalloading;
        m_ExpBar.fillAmount = level / 100.0f;
    }
    public void ClearProgress()
    {
        m_TotalSize = 0;
        m_lDownloadedSize = 0;
        m_lDownloadingSize = 0;
        m_ProgressList.Clear();
        m_Sizelabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// fProgress 999 marks a finished download: its entries are dropped and its full lSize moves
    /// into the finished total. Any other value is stored as a fraction that is multiplied by
    /// lSize.
    /// </summary>
    public void SetProgress(string pUrl, float fProgress,long lSize)
    {
        if (!m_Sizelabel.gameObject.activeSelf)
        {
            m_Sizelabel.gameObject.SetActive(true);
        }
        // A call with a size of 0 still shows the size label but changes no totals.
        if (lSize == 0)
        {
            return;
        }
        if (fProgress == 999)
        {
            if (m_ProgressList.ContainsKey(pUrl))
            {
                m_ProgressList.Remove(pUrl);
            }
            if (m_SizeList.ContainsKey(pUrl))
            {
                m_SizeList.Remove(pUrl);
            }
            m_lDownloadedSize += lSize;
        }
        else
        {
            if (m_ProgressList.ContainsKey(pUrl))
            {
                m_ProgressList[pUrl] = fProgress;
            }
            else
            {
                m_ProgressList.Add(pUrl, fProgress);
            }
            if (m_SizeList.ContainsKey(pUrl))
            {
                m_SizeList[pUrl] = lSize;
            }
            else
            {
                m_SizeList.Add(pUrl, lSize);
            }
        }

        // Downloading bytes are rebuilt from scratch on each call: a 2048-byte file at 0.5 adds
        // 1024.
        m_lDownloadingSize = 0;

        foreach( string url in m_ProgressList.Keys)
        {
            m_lDownloadingSize += (long)(m_ProgressList[url] * m_SizeList[url]);
        }

        // Sizes are shown in kilobytes, so 1024 bytes done out of 4096 reads as "1 KBytes / 4
        // KBytes".
        m_Sizelabel.text = (m_lDownloadingSize + m_lDownloadedSize) / 1024.0f + " KBytes / " + m_TotalSize / 1024.0f + " KBytes";
       
        // This class never sets m_TotalSize except to clear it to 0, so the bar relies on the
        // caller setting the total.
        m_ExpBar.fillAmount = (float)(m_lDownloadingSize + m_lDownloadedSize) / (float)m_TotalSize;
    }
}
