/*
 * Fills one entry of a top-three display. SetData clears the four labels, finds the hero's group
 * record through its picture id, then places and loads the portrait and sets the name, level and
 * condition texts. An unknown hero id falls back to a newly built group record. A known hero whose
 * group record is missing logs the id and returns with the labels left empty. CreateFakeHero
 * builds a level 1 hero record that takes its weapon and armor from the hero table and sets every
 * other stat to zero.
 */
using System;
using UnityEngine;

public class TopThreeObj : MonoBehaviour
{
    public UISprite m_PicSprite;
    public UILabel m_NameLabel;
    public UILabel m_LevelLabel;
    public UILabel m_ConditionLabel;
    public UILabel m_ConditionValueLabel;
    TELRELIN.GameData._HEROGROUPDATA_ m_GroupData;
    public void SetData(UInt32 uHeroID,
                        string sName,
                        string sLevel,
                        string sCondition,
                        string sConditionValue)
    {
        // Clearing first means an early return leaves empty labels rather than text from an
        // earlier SetData call.
        Reset();
        TELRELIN.GameData._HERODATA_ pData = TELRELIN.GameData._GAMEDATA_<UInt32, TELRELIN.GameData._HERODATA_>.GetData(uHeroID);
        TELRELIN.GameData._HEROGROUPDATA_ groupData = new TELRELIN.GameData._HEROGROUPDATA_();
        // When the hero id is unknown, groupData stays the freshly built group record and the
        // portrait is drawn from its default fields.
        if (pData != null)
        {
            groupData = TELRELIN.GameData._GAMEDATA_<UInt32, TELRELIN.GameData._HEROGROUPDATA_>.GetData(pData.uPicid);
            if (groupData == null)
            {
                Debug.Log(uHeroID);
                return;
            }
        }
        m_GroupData = groupData;
        // The portrait is moved down by the group's nOffsetY plus 68; an nOffsetY of 20 gives a y
        // of −88.
        m_PicSprite.transform.localPosition = new Vector3(0, -m_GroupData.nOffsetY - 68, -3);
        // The first portrait frame, named uSDPicID followed by "w-00", is loaded from the group's
        // folder under ResDATA/MERC_PIC.
        m_PicSprite.LoadAndSetIconEx(m_GroupData.uSDPicID + "w-00", m_GroupData.pPicPath, "ResDATA/MERC_PIC/" + m_GroupData.pPicPath + "/",false,true);
        m_NameLabel.text = sName;
        m_LevelLabel.text = sLevel;
       
        m_ConditionLabel.text = sCondition;

        m_ConditionValueLabel.text = sConditionValue;
    }

    /// <summary>
    /// Unity also calls a MonoBehaviour method with this name in the editor when the component is
    /// reset.
    /// </summary>
    void Reset()
    {
        m_NameLabel.text = string.Empty;
        m_LevelLabel.text = string.Empty;

        m_ConditionLabel.text = string.Empty;

        m_ConditionValueLabel.text = string.Empty;
    }

    /// <summary>
    /// 测试数据
    /// </summary>
    TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA CreateFakeHero(uint uHeroID)
    {
        var pData = TELRELIN.GameData._GAMEDATA_<UInt32, TELRELIN.GameData._HERODATA_>.GetData(uHeroID);
        // An unknown hero id gives no record.
        if(pData == null)
        {
            return null;
        }
        TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA fackData = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA();

        fackData.lUniqID = TELRELIN.Utility.lUnique;     //角色唯一ID
        fackData.nLevel = 1;        //角色等级
        fackData.lAccID = 0;					//角色归属ID
        fackData.lExp = 0;			//角色EXP
        fackData.uFlag = 0;					//角色标志

        // uXID carries the hero id that was passed in; the equipment enhancement fields below all
        // start at zero.
        fackData.uXID = uHeroID;					//唯一物编ID
        fackData.lDeleteTime = 0;    //删除此角色的时间

        fackData.uGP = 0;					//角色拥有GP数
        fackData.uWeapon = pData.uWeapon;				//武器
        fackData.uWReinHP = 0;				//武器强化HP
        fackData.uWReinATK = 0;				//武器强化ATk
        fackData.uWReinDEF = 0;				//武器强化def
        fackData.uWReinCRIT = 0;				//武器强化会心
        fackData.uArmor = pData.uArmor;					//防具
        fackData.uAReinHP = 0;				//防具强化HP
        fackData.uAReinATK = 0;				//防具强化ATK
        fackData.uAReinDEF = 0;				//防具强化def
        fackData.uAReinCRIT = 0;				//防卫强化会心
        return fackData;
    }
}
