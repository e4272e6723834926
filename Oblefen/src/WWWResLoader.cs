using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;

/// <summary>
/// Loads the resources and game data of the start and of a repatch. Every load runs as a
/// coroutine and calls its LoadResBack on a later frame. URL, the base of the downloadable
/// pictures, is the first line of ResDATA/WWWResLoader.
/// </summary>
public class WWWResLoader : MonoBehaviour
{
    public class WWWRes
    {
        public string url;
        public string name;

        public WWWRes(string url, string name)
        {
            this.url = url;
            this.name = name;
        }
    }

    public delegate void LoadResBack(object param);

    /// <summary>
    /// Tables loaded between two frames, so the loading window can count them.
    /// </summary>
    const int TABLES_PER_FRAME = 16;

    static Dictionary<string, Object> m_Res = new Dictionary<string, Object>();

    public string URL = string.Empty;

    PreLoadingWnd m_PreLoadingWnd;

    void Awake()
    {
        ReadURL();
    }

    void ReadURL()
    {
        TextAsset settings = Resources.Load("ResDATA/WWWResLoader", typeof(TextAsset)) as TextAsset;
        URL = settings != null ? settings.text.Split('\n')[0].Trim() : string.Empty;
    }

    /// <summary>
    /// With bKeep the loaded resources stay held until ReleaseAllRes.
    /// </summary>
    public void LoadRes(WWWRes[] files, bool bKeep, LoadResBack back, object param)
    {
        StartCoroutine(LoadResCo(files, bKeep, back, param));
    }

    IEnumerator LoadResCo(WWWRes[] files, bool bKeep, LoadResBack back, object param)
    {
        foreach (WWWRes file in files)
        {
            Object res = Resources.Load(file.url);
            if (res == null)
                Debug.LogError("LoadRes failed: " + file.url);
            else if (bKeep)
                m_Res[file.name] = res;
        }
        yield return null;
        if (back != null)
            back(param);
    }

    /// <summary>
    /// Fills every game-data table from ResDATA/XML under the loading window. Unless bForce is
    /// set, tables that are already loaded are kept. A table that is missing or does not parse
    /// stops the load and calls back with bSuccess false.
    /// </summary>
    public void LoadXmlAsset(bool bForce, LoadResBack back, object param)
    {
        StartCoroutine(LoadXmlAssetCo(bForce, back, param));
    }

    IEnumerator LoadXmlAssetCo(bool bForce, LoadResBack back, object param)
    {
        GameMainObject.LoadXMLParam xmlParam = param as GameMainObject.LoadXMLParam;
        if (bForce || !_GAMEDATA_.m_bLoadXmlEnd)
        {
            _GAMEDATA_.m_bLoadPreXmlEnd = false;
            _GAMEDATA_.m_bLoadXmlEnd = false;
            ShowPreLoadingWnd(PreLoadingWnd.WND_TYPE.DOWNLOAD_XML);
            string[] tableNames = _GAMEDATA_.TableNames;
            for (int i = 0; i < tableNames.Length; i++)
            {
                if (i % TABLES_PER_FRAME == 0)
                    yield return null;
                TextAsset xml = Resources.Load("ResDATA/XML/" + tableNames[i], typeof(TextAsset)) as TextAsset;
                if (xml == null || !_GAMEDATA_.LoadTable(tableNames[i], xml.text))
                {
                    Debug.LogError("LoadXmlAsset failed: " + tableNames[i]);
                    ClosePreLoadingWnd();
                    if (xmlParam != null)
                        xmlParam.bSuccess = false;
                    if (back != null)
                        back(param);
                    yield break;
                }
                if (m_PreLoadingWnd != null)
                    m_PreLoadingWnd.SetNumLabel(i + 1, tableNames.Length);
            }
            _GAMEDATA_.m_bLoadPreXmlEnd = true;
            _GAMEDATA_.m_bLoadXmlEnd = true;
            if (m_PreLoadingWnd != null)
                m_PreLoadingWnd.SetTYPE(PreLoadingWnd.WND_TYPE.LOAING_XML);
        }
        yield return null;
        if (xmlParam != null)
            xmlParam.bSuccess = true;
        if (back != null)
            back(param);
    }

    /// <summary>
    /// The stage after the game data: it closes the loading window and calls back on the next
    /// frame.
    /// </summary>
    public void PreLoad(LoadResBack back, object param)
    {
        StartCoroutine(PreLoadCo(back, param));
    }

    IEnumerator PreLoadCo(LoadResBack back, object param)
    {
        ClosePreLoadingWnd();
        yield return null;
        if (back != null)
            back(param);
    }

    /// <summary>
    /// The patch stage. The resources beside the program are the current version, so there is
    /// nothing to fetch and the loading window is closed if still open; the start goes on by
    /// itself from Opening to Openend.
    /// </summary>
    public void LoadingPatch()
    {
        ClosePreLoadingWnd();
    }

    /// <summary>
    /// Drops the loads in progress and reads the settings again before a retry.
    /// </summary>
    public void ReloadConnection()
    {
        StopAllCoroutines();
        ClosePreLoadingWnd();
        ReadURL();
    }

    public static void ReleaseAllRes()
    {
        m_Res.Clear();
        UnloadUnusedAsset();
    }

    public static void UnloadUnusedAsset()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    void ShowPreLoadingWnd(PreLoadingWnd.WND_TYPE type)
    {
        if (m_PreLoadingWnd == null)
        {
            m_PreLoadingWnd = GData.dataLoadManager.LoadObject("PreLoadingWnd", "ResGUI/TitleWnd/").GetComponent<PreLoadingWnd>();
            m_PreLoadingWnd.transform.parent = GData.m_MainPanel.transform;
            m_PreLoadingWnd.transform.localPosition = new Vector3(0f, 0f, -1500f);
            NGUITools.SetActive(m_PreLoadingWnd.gameObject, true);
        }
        m_PreLoadingWnd.SetTYPE(type);
    }

    void ClosePreLoadingWnd()
    {
        if (m_PreLoadingWnd != null)
        {
            Destroy(m_PreLoadingWnd.gameObject);
            m_PreLoadingWnd = null;
        }
    }
}
