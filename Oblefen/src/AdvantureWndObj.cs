/*
 * Defines the stage-selection button components and the builders that create them. Each builder
 * loads a prefab, parents it under the given object at the local origin, activates it, stores the
 * group id, fills in the labels, and sets the click callback, which later reads nGroupID from the
 * clicked object.
 */
using System;
using TELRELIN.GameData;
using UnityEngine;

public class SelectMapObj : MonoBehaviour
{
    public UILabel m_MapName;
    public UILabel m_Cost;
    public int nGroupID;
    public GameObject m_SelectBox;
}

public class AdvantureMapObj
{
    public SelectMapObj m_MapObj;

    public AdvantureMapObj(GameObject Parent, int nGroupID, string pComment, UIEventListener.VoidDelegate ClickDo)
    {
        m_MapObj = GData.dataLoadManager.LoadObject("SelectMapObj", "ResGUI/AdvantureWnd/").GetComponent<SelectMapObj>();
        m_MapObj.transform.parent = Parent.transform;
        m_MapObj.transform.localPosition = Vector3.zero;
        NGUITools.SetActive(m_MapObj.gameObject, true);
        m_MapObj.nGroupID = nGroupID;
        // The comment must contain a '-': the text before it becomes the name and the text after
        // it the cost; with no '-' the second index throws.
        string[] comments = pComment.Split('-');
        m_MapObj.m_MapName.text = comments[0];
        m_MapObj.m_Cost.text = comments[1];

        UIEventListener.Get(m_MapObj.gameObject).onClick = ClickDo;
    }
}

public class SelectStageObj: MonoBehaviour
{
    public UILabel m_MapName;
    public UILabel m_Cost;
    public UISprite m_StagePic;
    public UISprite m_CurrencyPic;
    public int nGroupID;
}

public class AdvantureStageObj
{
    public SelectStageObj m_StageObj;

    public AdvantureStageObj(GameObject Parent, int nGroupID, _ADVANTRUE_ data, UIEventListener.VoidDelegate ClickDo)
    {
        m_StageObj = GData.dataLoadManager.LoadObject("SelectStageObj", "ResGUI/AdvantureWnd/").GetComponent<SelectStageObj>();
        m_StageObj.transform.parent = Parent.transform;
        m_StageObj.transform.localPosition = Vector3.zero;
        NGUITools.SetActive(m_StageObj.gameObject, true);
        m_StageObj.nGroupID = nGroupID;

        // The duration is added in hours, so "Cave" with nCostTime 8 is shown as "Cave(8H)".
        m_StageObj.m_MapName.text = data.pName + string.Format("({0}H)", data.nCostTime);
        // Currency stages show nCostNum itself; other stages show the shop price of the product
        // that nCostNum names.
        m_StageObj.m_Cost.text = data.cCostType == _ADVANTRUE_.CostType.Currency ?
            data.nCostNum.ToString() : GData.PlayerParams.GetSpecialProduct((uint)data.nCostNum).uShopProductPrice.ToString();
        m_StageObj.m_CurrencyPic.LoadAndSetIconExbyAtlas(data.cCostType == _ADVANTRUE_.CostType.Currency ? "MoneyIcon" : "PointIcon", "ui_common01", true);
        m_StageObj.m_StagePic.LoadAndSetIconExbyAtlas(((AdvantureObj.MapName)data.nMapType).ToString(), "ui05", true);

        UIEventListener.Get(m_StageObj.gameObject).onClick = ClickDo;
    }
}
