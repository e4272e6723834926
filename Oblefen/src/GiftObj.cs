/*
 * Displays one reward icon. Create loads the prefab, stores the reward fields and lets SetData
 * decide whether the icon stays active. SetData picks a background and picture from m_aType and
 * m_bSpecialPic, and swaps the picture for a claimed stamp when m_bIsGet is set. It also writes an
 * "x" count label. A failed item or hero lookup makes SetData return false, which leaves the
 * object inactive.
 */
using System;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;


public class GiftObj : MonoBehaviour 
{
    public UISprite m_BG;
    public UISprite m_Pic;
    public UILabel m_Num;
    public GameObject m_PicObj;

    public uint m_lID;
    public Int64 m_lNum;
    public bool m_aType;
    public bool m_bIsGet;

    public int m_bSpecialPic;

    /// <summary>
    /// bSpecialPic defaults to 0, which looks up lID in the item table; passing aType false sends
    /// lID to the hero table instead.
    /// </summary>
    public static GiftObj Create(Transform Parent, Vector3 Pos, bool aType, uint lID, Int64 lNum, bool bIsGet, int bSpecialPic = 0)
	{
        GiftObj t_GiftObj = GData.dataLoadManager.LoadObject("GiftObj", "ResGUI/MailWnd/").GetComponent<GiftObj>();
        t_GiftObj.transform.parent = Parent;
        t_GiftObj.transform.localPosition = Pos;
        // Rewards are drawn at 85% size in x and y, while z stays at 1.
        t_GiftObj.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        t_GiftObj.m_aType = aType;
		t_GiftObj.m_lID = lID;
		t_GiftObj.m_lNum = lNum;
        t_GiftObj.m_bIsGet = bIsGet;
        t_GiftObj.m_bSpecialPic = bSpecialPic;
        // The GameObject stays inactive when SetData returns false, for example when lID has no
        // item or hero entry. It is still parented and returned, so callers get a hidden object
        // rather than null.
        t_GiftObj.gameObject.SetActive(t_GiftObj.SetData());
        return t_GiftObj;
	}

    public bool SetData()
    {
        _ITEMDATA_ t_ItemData = null;
        _HERODATA_ t_HeroData = null;
        // m_aType true means an item-style reward whose picture is chosen by m_bSpecialPic; false
        // means a hero reward looked up by m_lID.
        if (m_aType)
        {
            // Only case 0 reads the item table. Cases 1 to 4 use fixed atlas icons and ignore
            // m_lID, and any other value sets no sprites yet still returns true.
            switch(m_bSpecialPic)
            {
                case 0:
                    t_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_lID);
                    // A missing item entry returns false before any sprite or the count label is
                    // touched.
                    if (t_ItemData == null)
                    {
                        return false;
                    }
                    else
                    {
                        m_BG.LoadAndSetIconExbyAtlas("Item_Background", "ui07");
                        // A claimed reward shows a stamp in place of the item icon, and the
                        // country check picks a different atlas and sprite for that stamp.
                        if (m_bIsGet)
                        {
                            if (GData.CheckCountry_TI())
                            {
                                m_Pic.LoadAndSetIconExbyAtlas("Finish_ti", "uiWordForTI");
                            }
                            else
                            {
                                m_Pic.LoadAndSetIconExbyAtlas("attaendancebook_stamp", "ui06");
                            }
                        }
                        else
                        {
                            m_Pic.LoadAndSetIconExbyItemIcon(t_ItemData.pIcon, t_ItemData.pPath);
                        }
                    }
                    break;
                // Cases 1 to 4 share the same background and stamp logic and differ only in the
                // sprite shown while unclaimed.
                case 1:
                    {
                        m_BG.LoadAndSetIconExbyAtlas("Item_Background", "ui07");
                        if (m_bIsGet)
                        {
                            if (GData.CheckCountry_TI())
                            {
                                m_Pic.LoadAndSetIconExbyAtlas("Finish_ti", "uiWordForTI");
                            }
                            else
                            {
                                m_Pic.LoadAndSetIconExbyAtlas("attaendancebook_stamp", "ui06");
                            }
                        }
                        else
                        {
                            m_Pic.LoadAndSetIconExbyAtlas("MoneyIcon", "ui_common01");
                        }
                        break;
                    }
                case 2:
                    {
                        m_BG.LoadAndSetIconExbyAtlas("Item_Background", "ui07");
                        if (m_bIsGet)
                        {
                            if (GData.CheckCountry_TI())
                            {
                                m_Pic.LoadAndSetIconExbyAtlas("Finish_ti", "uiWordForTI");
                            }
                            else
                            {
                                m_Pic.LoadAndSetIconExbyAtlas("attaendancebook_stamp", "ui06");
                            }
                        }
                        else
                        {
                            m_Pic.LoadAndSetIconExbyAtlas("PointIcon", "ui_common01");
                        }
                        break;
                    }
                case 3:
                    {
                        m_BG.LoadAndSetIconExbyAtlas("Item_Background", "ui07");
                        if (m_bIsGet)
                        {
                            if (GData.CheckCountry_TI())
                            {
                                m_Pic.LoadAndSetIconExbyAtlas("Finish_ti", "uiWordForTI");
                            }
                            else
                            {
                                m_Pic.LoadAndSetIconExbyAtlas("attaendancebook_stamp", "ui06");
                            }
                        }
                        else
                        {
                            m_Pic.LoadAndSetIconExbyAtlas("PVPIcon", "ui_common01");
                        }
                        break;
                    }
                case 4:
                    {
                        m_BG.LoadAndSetIconExbyAtlas("Item_Background", "ui07");
                        if (m_bIsGet)
                        {
                            if (GData.CheckCountry_TI())
                            {
                                m_Pic.LoadAndSetIconExbyAtlas("Finish_ti", "uiWordForTI");
                            }
                            else
                            {
                                m_Pic.LoadAndSetIconExbyAtlas("attaendancebook_stamp", "ui06");
                            }
                        }
                        else
                        {
                            m_Pic.LoadAndSetIconExbyAtlas("ExpeditionIcon", "ui09");
                        }
                        break;
                    }
                default:
                    break;
            }

        }
        else
        {
            // Hero rewards look up m_lID in the hero table and fail the same way when there is no
            // entry.
            t_HeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_lID);
            if (t_HeroData == null)
            {
                return false;
            }
            else
            {
                // Heroes use a different frame sprite from the item background.
                m_BG.LoadAndSetIconExbyAtlas("treasure_box_frame", "ui05");
                if (m_bIsGet)
                {
                    if (GData.CheckCountry_TI())
                    {
                        m_Pic.LoadAndSetIconExbyAtlas("Finish_ti", "uiWordForTI");
                    }
                    else
                    {
                        m_Pic.LoadAndSetIconExbyAtlas("attaendancebook_stamp", "ui06");
                    }
                }
                else
                {
                    m_Pic.LoadAndSetIconEx(t_HeroData.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", true, false);
                    // The picture container is shrunk to 0.7 only in this unclaimed-hero branch,
                    // and nothing else in this class resets that scale.
                    m_PicObj.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                }
            }
        }

        // A count of 0 clears the label; otherwise m_lNum 5 reads as "x5".
        if (m_lNum != 0)
        {
            m_Num.text = "x"+m_lNum;
        }
        else
        {
            m_Num.text = string.Empty;
        }

        return true;
    }


}
