using TELRELIN.GameData;
using UnityEngine;

/// <summary>The talk box over the screens: a speaker and a line; a click on it closes it.</summary>
public class TalkWnd : MonoBehaviour
{
    public UILabel m_Name;
    public UILabel m_Talk;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += CloseTalk;
    }

    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    /// <summary>The hero (XID) speaks: its name, its line and one of its talk voices.</summary>
    public void Play(uint uEventID)
    {
        _HERODATA_ heroData = _HERODATA_.GetData(uEventID);
        if (heroData == null)
        {
            ShowTalk(string.Empty, string.Empty);
            return;
        }
        ShowTalk(heroData.pName, heroData.pComment);
        _HEROGROUPDATA_ groupData = _HEROGROUPDATA_.GetData(heroData.uPicid);
        if (groupData != null)
        {
            string[] voices = new string[] { groupData.pVTalk1, groupData.pVTalk2, groupData.pVTalk3 };
            string voice = voices[Random.Range(0, voices.Length)];
            if (voice != string.Empty)
            {
                GData.soundManager.PlayVoice(voice, groupData.pVPack);
            }
        }
    }

    /// <summary>The hero's talk from the interaction screen.</summary>
    public void PlayMoMoHead(uint uEventID)
    {
        Play(uEventID);
    }

    /// <summary>The hero's talk after a present; the present is named.</summary>
    public void PlayGift(uint uEventID, uint uItemXID)
    {
        Play(uEventID);
        _ITEMDATA_ itemData = _ITEMDATA_.GetData(uItemXID);
        if (itemData != null)
        {
            m_Talk.text = itemData.pName + "\n" + m_Talk.text;
        }
    }

    /// <summary>The line (string id) that ends a favour quest.</summary>
    public void PrincessTalkPlay(uint uTalk, bool bBack)
    {
        ShowTalk(string.Empty, _STRINGDATA_.GetString(uTalk));
    }

    private void ShowTalk(string pName, string pTalk)
    {
        m_Name.text = pName;
        m_Talk.text = pTalk;
    }

    private void CloseTalk(GameObject go)
    {
        ObjShow(false);
        if (GData.soundManager.VoicePlayer.SoundSource != null)
        {
            GData.soundManager.VoicePlayer.SoundSource.Stop();
        }
        if (InteractiveWnd.m_Self != null)
        {
            InteractiveWnd.m_Self.SetInteractiveHero(null, true);
        }
    }
}
