/*
 * Builds and refreshes one hero tile in the combine screen's hero list. Create loads the tile
 * prefab, and Clone adds a further component to an existing tile's GameObject that shares the same
 * widgets but holds another hero's data and center. UpdateData writes that hero's name, portrait,
 * tint and appoint marker into the shared widgets. The portrait loads asynchronously, and
 * SetPicActive starts its idle animation once it arrives. The chosen combine recipe is read from
 * the CombineWnd singleton, so that window must exist before UpdateData runs.
 */
using UnityEngine;
using TELRELIN.GameData;

public class CombineHeroObj : MonoBehaviour
{
    public UISprite m_Pic;
    public UISprite m_HeroBg;
    public GameObject m_Appoint;
    public UISpriteAnimation m_Ani;
    public UILabel m_HeroName;
    /// <summary>
    /// Layout position of this hero in the list. The owning view moves the shared GameObject here
    /// whenever this component is the enabled one.
    /// </summary>
    public Vector3 m_Center;
    public uint m_PicID;
    public _HEROGROUPDATA_ m_HeroDBData;
    public GameObject m_HeroObj;
    public delegate void ClickHero(CombineHeroObj CombineHeroObj);
    public ClickHero m_ClickHero;

    void ClickHeroObj(GameObject obj)
    {
        if (m_ClickHero != null) m_ClickHero(this);
    }

    public static CombineHeroObj Create(Transform parentTrans, Vector3 localPos,
        _HEROGROUPDATA_ heroDBData, ClickHero clickHero)
    {
        CombineHeroObj wnd = GData.dataLoadManager.LoadObject("CombineHeroObj", "ResGUI/CombineWnd/").GetComponent<CombineHeroObj>();
        wnd.transform.parent = parentTrans;
        wnd.transform.localPosition = localPos;
        wnd.m_HeroDBData = heroDBData;
        wnd.m_ClickHero = clickHero;
        // Routes background clicks to this component. Clones share m_HeroBg, so UpdateData sets
        // this listener again to point at whichever component last loaded its data.
        UIEventListener.Get(wnd.m_HeroBg.gameObject).onClick = wnd.ClickHeroObj;
        NGUITools.SetActive(wnd.gameObject, true);
        wnd.m_Center = localPos;
        return wnd;
    }

    public static CombineHeroObj Clone(CombineHeroObj src, Vector3 localPos,
        _HEROGROUPDATA_ heroDBData, ClickHero clickHero)
    {
        // The new component sits on the same GameObject as src, so every widget reference below
        // points at the same sprites and labels. Only the hero data, center and callback differ.
        CombineHeroObj wnd = src.gameObject.AddComponent<CombineHeroObj>();
        wnd.m_HeroBg = src.m_HeroBg;
        wnd.m_HeroName = src.m_HeroName;
        wnd.m_Pic = src.m_Pic;
        wnd.m_PicID = src.m_PicID;
        wnd.m_Ani = src.m_Ani;
        wnd.m_HeroObj = src.m_HeroObj;
        wnd.m_Appoint = src.m_Appoint;
        wnd.m_Center = localPos;
        wnd.m_HeroDBData = heroDBData;
        wnd.m_ClickHero = clickHero;
        return wnd;
    }

    public void UpdateData()
    {
        // Clone does not register a listener, so the click is rebound here to this component
        // before its data is shown.
        if (m_HeroBg != null)
        {
            UIEventListener.Get(m_HeroBg.gameObject).onClick = ClickHeroObj;
        }
        m_Appoint.SetActive(false);
        // An id of 0 means no hero, so the tile's hero object is hidden.
        if (m_HeroDBData.id != 0)
        {
            _HERODATA_ HeroDBData = _HERODATA_.GetData(m_HeroDBData.uHeroXID);
            // Heroes the player has not logged show "？？？" in place of their name.
            m_HeroName.text = GData.PlayerParams.IsLogHeroPicID(m_HeroDBData.id) ? HeroDBData.pName : "？？？";
            // The sprite's GameObject name carries the hero id so SetPicActive can look the hero
            // up again when the portrait finishes loading.
            m_Pic.gameObject.name = m_HeroDBData.id.ToString();
            m_Pic.LoadAndSetIconEx((m_HeroDBData.uSDPicID + "w-00"), m_HeroDBData.pPicPath,
                "ResDATA/MERC_PIC/" + m_HeroDBData.pPicPath + "/", SetPicActive, m_Pic, true, true);
            m_Ani.enabled = GData.PlayerParams.IsLogHeroPicID(m_HeroDBData.id) ? true : false;
            // Unlogged heroes are silhouetted: pure black when CheckCountry_JP is true, otherwise
            // Lerp(white, black, 0.7) gives a dark gray of (0.3, 0.3, 0.3).
            m_Pic.color = GData.PlayerParams.IsLogHeroPicID(m_HeroDBData.id) ? Color.white
                : GData.CheckCountry_JP() ? Color.black : Color.Lerp(Color.white, Color.black, 0.7f);
            m_HeroObj.SetActive(true);
        }
        else
        {
            m_HeroObj.SetActive(false);
        }

        // With no recipe chosen, an alert is shown and the appoint marker stays hidden from the
        // reset above.
        if (GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), _STRINGDATA_.GetString(8707), null, false);
            return;
        }
        _COMBINEDATA_ CombineData = _COMBINEDATA_.GetData(GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID);
        // The marker is shown if this hero appears anywhere in the recipe's appoint list. Repeated
        // ids just set it again.
        foreach (var heroID in CombineData.uAppointCharID)
        {
            if (heroID == m_HeroDBData.id)
            {
                m_Appoint.SetActive(true);
            }
        }

    }

    private void SetPicActive(object obj)
    {
        UISprite CombineHeroSprite = obj as UISprite;
        if (CombineHeroSprite == null)
            return;
        UISpriteAnimation Ani = CombineHeroSprite.gameObject.GetComponent<UISpriteAnimation>();
        // Reads the hero id back from the GameObject name set in UpdateData. It sets the animation
        // to frames named uSDPicID + "w-", looping at 8 frames per second.
        _HEROGROUPDATA_ HeroData = _HEROGROUPDATA_.GetData(System.Convert.ToUInt32(CombineHeroSprite.gameObject.name));
        Ani.namePrefix = HeroData.uSDPicID + "w-";
        Ani.framesPerSecond = 8;
        Ani.loop = true;
        NGUITools.SetActive(Ani.gameObject, true);
    }
}
