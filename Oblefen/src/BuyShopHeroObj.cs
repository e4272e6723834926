/*
 * Builds one hero tile for the shop's hero preview. Create loads the prefab, parents and places
 * it, picks a job icon from the hero's attribute byte, and stores the hero's picture id. setData
 * uses that id to look up the group record, names the sprite after the group id, and loads the
 * portrait with SetPicActive as the callback. SetPicActive reads the id back from the sprite's
 * name to set up a looping frame animation. Create must therefore run before setData, and the
 * sprite's name must stay the numeric id until the callback fires.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;

public class BuyShopHeroObj : GeneralWnd<BuyShopHeroObj>
{
    /// <summary>
    /// 角色的背景
    /// </summary>
    public GameObject m_HeroBox;

    /// <summary>
    /// 角色的蒙版
    /// </summary>
    public UISprite m_Heromask;
    /// <summary>
    /// 角色脸部照片
    /// </summary>
    public UISprite m_HeroFace;
    /// <summary>
    /// 角色名字
    /// </summary>
    public UILabel m_HeroName;
    /// <summary>
    /// 角色兵种
    /// </summary>
    public UISprite m_HeroJob;
    public UISprite m_BoxPic;
    public GameObject m_HeroObj;
    public UISpriteAnimation m_Ani;


    public UILabel m_BoxName;

    /// <summary>
    /// Holds the picture id (uPicid) of the hero passed to Create, not the hero id itself; setData
    /// uses it as the key into the group table.
    /// </summary>
    public uint m_HeroID;
    public static BuyShopHeroObj Create(Transform parentTrans, Vector3 localPos, uint heroID)
    {
        BuyShopHeroObj pUI = GData.dataLoadManager.LoadObject("BuyShopHeroObj", "ResGUI/ShopWnd/").GetComponent<BuyShopHeroObj>();
        pUI.transform.parent = parentTrans;
        pUI.transform.localPosition = localPos;
        TELRELIN.GameData._HERODATA_ pData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroID);
        // Only these three attribute values set an icon; any other value leaves m_HeroJob as the
        // prefab has it.
        switch (pData.cAttrib)
        {
            case (byte)TELRELIN.GameData._HERODATA_.JOBBING_ATTRIBUTE.ATTACK:
                pUI.m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01",true);
                break;
            case (byte)TELRELIN.GameData._HERODATA_.JOBBING_ATTRIBUTE.DEFENCE:
                pUI.m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true);
                break;
            case (byte)TELRELIN.GameData._HERODATA_.JOBBING_ATTRIBUTE.MAGIC:
                pUI.m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true);
                break;
        }
        pUI.m_HeroID = pData.uPicid;
        pUI.m_BoxName.text = pData.pName;
        NGUITools.SetActive(pUI.gameObject, true);
        
        return pUI;
    }

    public void setData()
    {
        TELRELIN.GameData._HEROGROUPDATA_ pData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(m_HeroID);
        // The group id is written into the sprite's name so SetPicActive, which receives only the
        // sprite, can find the same group record again.
        m_BoxPic.name = pData.id.ToString();
        m_BoxPic.LoadAndSetIconEx(pData.uSDPicID + "w-00", pData.pPicPath, "ResDATA/MERC_PIC/" + pData.pPicPath + "/", SetPicActive, m_BoxPic,true,true);
        // The animation stays off until SetPicActive has configured it.
        m_Ani.enabled = false;
    }
    private void SetPicActive(object obj)
    {
        UISprite uis = obj as UISprite;

        // A callback argument that is not a UISprite is ignored.
        if (uis == null)
        {
            return;
        }
        UISpriteAnimation ani = uis.gameObject.GetComponent<UISpriteAnimation>();
        // Convert.ToUInt32 throws if the name is not numeric, so this depends on setData having
        // renamed the sprite first.
        TELRELIN.GameData._HEROGROUPDATA_ pData = TELRELIN.GameData._GAMEDATA_<UInt32, TELRELIN.GameData._HEROGROUPDATA_>.GetData(System.Convert.ToUInt32(uis.gameObject.name));
        // Frame names are the group's uSDPicID followed by "w-", the same prefix as the "w-00"
        // first frame that setData loads.
        ani.namePrefix = pData.uSDPicID + "w-";
        ani.framesPerSecond = 8;
        ani.loop = true;
        ani.enabled = true;
        NGUITools.SetActive(ani.gameObject,true);
    }
}
