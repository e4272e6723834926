using UnityEngine;
using TELRELIN.GameData;

/// <summary>Tip over the map naming an area and the hero it recommends; the close button closes it.</summary>
public class RecommendWnd : GeneralWnd<RecommendWnd>
{
    public UILabel m_Title;
    public UILabel m_Text;
    public GameObject m_CloseBtn;

    void Start()
    {
        UIEventListener.Get(m_CloseBtn).onClick = Close;
    }

    public void SetData(_AREADATA_ areaData)
    {
        m_Title.text = areaData.pName;
        _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData(areaData.uRecommendHeros);
        m_Text.text = hero != null ? hero.pName : string.Empty;
    }

    void Close(GameObject go)
    {
        DestroyWnd();
    }
}
