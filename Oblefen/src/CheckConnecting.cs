using System.Collections;
using UnityEngine;

/// <summary>
/// The connectivity check of the start. It fetches the address that ResDATA/CheckConnecting
/// gives for the target (lines "TARGET=address"); when that answers, the callback runs, and
/// when it does not, a no-network alert offers to check again.
/// </summary>
public class CheckConnecting : MonoBehaviour
{
    public enum TestTarget
    {
        BAIDU,
    }

    TestTarget m_Target;
    WWWResLoader.LoadResBack m_Back;
    object m_Param;

    public static CheckConnecting Create(TestTarget target, WWWResLoader.LoadResBack back, object param)
    {
        CheckConnecting check = new GameObject("CheckConnecting").AddComponent<CheckConnecting>();
        check.m_Target = target;
        check.m_Back = back;
        check.m_Param = param;
        check.StartCoroutine(check.Check());
        return check;
    }

    IEnumerator Check()
    {
        WWW www = new WWW(GetAddress(m_Target));
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("CheckConnecting " + m_Target + ": " + www.error);
            AlertWnd.CreateNoNetworkVer(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1570f), Retry);
            yield break;
        }
        Destroy(gameObject);
        if (m_Back != null)
            m_Back(m_Param);
    }

    void Retry()
    {
        StartCoroutine(Check());
    }

    static string GetAddress(TestTarget target)
    {
        TextAsset settings = Resources.Load("ResDATA/CheckConnecting", typeof(TextAsset)) as TextAsset;
        if (settings != null)
        {
            foreach (string line in settings.text.Split('\n'))
            {
                int nSplit = line.IndexOf('=');
                if (nSplit > 0 && line.Substring(0, nSplit).Trim() == target.ToString())
                    return line.Substring(nSplit + 1).Trim();
            }
        }
        return string.Empty;
    }
}
