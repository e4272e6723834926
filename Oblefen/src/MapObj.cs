/*
 * Runs a selectable stage entry in the map window. SetMap fills the AP cost, recommended level,
 * name, boss flag and restriction icons from map data and any active AP event, and SetStatus marks
 * the entry cleared or new. A coroutine times each press to tell a click from a long press. A
 * click goes through only with enough AP, room for heroes and items, and every party within the
 * cost limit, and then calls m_OnClickMapObj.
 */
using Oblefen.Tasks;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections;
using System.Linq;
using UnityEngine;

public class MapObj: MonoBehaviour
{
    public delegate void OnClickLongMapObj( MapObj MapObj );//"长按"对象
    public delegate void OnClickMapObj( MapObj MapObj );//"单击"对象

    public OnClickMapObj m_OnClickMapObj;
    public OnClickLongMapObj m_OnClickLongMapObj;

    public UILabel m_APText;
    public UILabel m_ChText;
    public UISprite[] m_BuffIcon;//buff
    public UILabel m_MapName;
    public UISprite m_MapStatus;
    public UISprite m_BG;
    public GameObject m_LimitTip;
    public UISprite m_FlagBG;//活动 普通 Boss

    public uint m_uMapID;
    /// <summary>
    /// Chooses whether a full hero storage offers to open the melting pot or only warns.
    /// </summary>
    public bool bUseMeltingPot = true;
    private bool m_bPressState;
    private bool m_bDragState;

    private void Awake()
    {
        m_bPressState = false;
        m_bDragState = false;
        UIEventListener.Get(gameObject).onPress += OnPressEvt;
        UIEventListener.Get(gameObject).onDrag += OnDragEvt;
    }

    /// <summary>
    /// Each press or release clears the drag flag. Only a press restarts the timer, stopping any
    /// earlier one.
    /// </summary>
    private void OnPressEvt( GameObject go, bool bState = false )
    {
        m_bPressState = bState;
        m_bDragState = false;
        if( bState )
        {
            StopAllCoroutines();
            StartCoroutine("OnPressCount");
        }
    }

    /// <summary>
    /// A drag ends the press wait and marks the gesture so that no click fires when the timer
    /// finishes.
    /// </summary>
    private void OnDragEvt( GameObject go, Vector2 vPos2 )
    {
        m_bPressState = false;
        m_bDragState = true;
    }

    /// <summary>
    /// Polls once per frame while the press lasts. A started drag cancels both outcomes, and
    /// holding for 0.3 seconds fires a long press instead of a click. While NewHandWnd is open the
    /// wait is skipped, so the click check runs at press time.
    /// </summary>
    IEnumerator OnPressCount()
    {
        float fStartTime = Time.time;
        if( NewHandWnd.m_Self == null )
        {
            while( m_bPressState )
            {
                if( UICamera.currentTouch != null && UICamera.currentTouch.dragStarted )
                    yield break;
                if( Time.time - fStartTime >= 0.3f )
                {
                    OnPressLong();
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
        // Reached when the press ended early or the wait was skipped; a click fires unless a drag
        // was flagged.
        if( !m_bDragState )
        {
            OnClickEvt();
            yield break;
        }
        yield break;
    }

    private void OnClickEvt()
    {
        // A map ID of 0 means SetMap never accepted a map, so clicks do nothing.
        if(m_uMapID > 0)
        {
            int nAP = GData.PlayerParams.GetAP( GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit() );
            // Compares against the AP label set by SetMap, which already includes any event
            // factor; the label must hold a plain integer for Convert.ToInt32.
            if(System.Convert.ToInt32(m_APText.text) > nAP)
            {
                AlertWnd.Create( GData.m_MainPanel.transform, new Vector3( 0.0f, 0.0f, -1500.0f ), _STRINGDATA_.GetString( 5001 ), RecoverAp );
                return;
            }

            //背包满提示并返回
            if(GData.PlayerParams.IsHeroFull())
            {
                if( bUseMeltingPot )
                {
                    AlertYesNo.Create( GData.m_MainPanel.transform, new Vector3( 0.0f, 0.0f, -1500.0f ), _STRINGDATA_.GetString(4918u), null, OpenMeltingPotWnd, string.Empty, _STRINGDATA_.GetString(1268u) );
                }
                else
                {
                    AlertWnd.Create( GData.m_MainPanel.transform, new Vector3( 0.0f, 0.0f, -1500.0f ), _STRINGDATA_.GetString(4918u) );
                }
                return;
            }

            //道具满提示并返回
            if(GData.PlayerParams.IsItemFull())
            {
                Oblefen.Tasks.MainTask.m_MainTask.SendNote(4917u);
                return;
            }

            int costLimit = GData.PlayerParams.GetCostLimit();
            // Each party's cost is the sum of uCost over its four main and two sub heroes, and
            // UIDs missing from the hero data add nothing. With a limit of 25 and members costing
            // 10, 12 and 8, the total of 30 blocks the click.
            foreach(DB_PARTY aTeamData in GData.PlayerParams.m_Party)
            {
                int cost = 0;
                long[] lHeroUIDs = { aTeamData.lMain1, aTeamData.lMain2, aTeamData.lMain3, aTeamData.lMain4, aTeamData.lSub1, aTeamData.lSub2 };
                foreach(long lHeroUID in lHeroUIDs)
                {
                    if(GData.PlayerParams.m_HeroDatas.ContainsKey(lHeroUID))
                    {
                        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(GData.PlayerParams.m_HeroDatas[lHeroUID].uXID);
                        cost = cost + (int)heroData.uCost;
                    }
                    else
                        continue;
                }
                if(cost > costLimit)
                {
                    Oblefen.Tasks.MainTask.m_MainTask.SendNote(4627u);
                    return;
                }
            }

            if ( m_OnClickMapObj != null )
            {
                m_OnClickMapObj( this );
            }
        }
    }

    /// <summary>
    /// Without a long-press handler, a long press acts as a normal click, with the same AP, storage
    /// and cost checks.
    /// </summary>
    private void OnPressLong()
    {
        if ( m_uMapID > 0 )
        {
            _MAPDATA_ aMapData = _GAMEDATA_<uint, _MAPDATA_>.GetData( m_uMapID );

            if ( m_OnClickLongMapObj != null )
            {
                // With a long-press handler set, it is called only for maps that have drop items;
                // other maps show an alert.
                if ( aMapData.cDropItem != null )
                {
                    m_OnClickLongMapObj( this );
                }
                else
                {
                    AlertWnd.Create( GData.m_MainPanel.transform, new Vector3( 0.0f, 0.0f, -1300.0f ), _STRINGDATA_.GetString( 3512 ) );
                }
            }
            else
            {
                OnClickEvt();
            }
        }
    }

    public void SetMap( uint uMapID )
    {
        // Maps are grouped by ID divided by 100, so map 1203 belongs to area 12.
        uint uAreaID = uMapID / 100;
        _MAPDATA_ aMapData = _GAMEDATA_<uint, _MAPDATA_>.GetData( uMapID );
        // An unknown map leaves this object and m_uMapID unchanged.
        if ( aMapData == null )
        {
            return;
        }

        m_uMapID = uMapID;

        // Takes the first AP setting for this area whose time window includes now; a start or end
        // of 0 means that side is open.
        ServerSet apServerSet = MainScreen.self.m_ServerSet.ToList().Find( data =>
                                                                        data.uArea == uAreaID &&
                                                                       (data.lST == 0 || data.lST < GData.PlayerParams.GetServerTimeTicks()) &&
                                                                       (data.lED == 0 || data.lED >= GData.PlayerParams.GetServerTimeTicks()) &&
                                                                        data.uType == (uint)A2M_ImportantInfo.ACTIVITY_INFO_TYPE.AIT_AP
                                                                       );
        if( apServerSet != null )
        {
            // The cast truncates, so a cost of 15 with a factor of 0.5 shows 7.
            m_APText.text = ((int)(aMapData.nCostAP * apServerSet.dValue)).ToString();
        }
        else
        {
            m_APText.text = aMapData.nCostAP.ToString();
        }

        // The first wave's ID is map ID × 100 + 1, for example 120301 for map 1203. Its hero level
        // is shown only if that wave exists.
        _WAVEDATA_ aWaveData = _GAMEDATA_<uint, _WAVEDATA_>.GetData( ( uMapID * 100u)+1 );
        if ( aWaveData != null )
        {
            m_ChText.text = _STRINGDATA_.GetString( 177 ) + aWaveData.nHeroLv.ToString();
        }

        m_MapName.text = aMapData.pName;
        if ( aMapData.cBoss == 1 )
        {
            m_FlagBG.spriteName = "isboss";
            // The shift is added to the label's current position rather than setting it.
            m_ChText.gameObject.transform.localPosition += new Vector3( 77.0f , 0.0f, 0.0f );
        }
        else
        {
            m_FlagBG.spriteName = "MapCh";
        }
        m_FlagBG.MakePixelPerfect();

        // Icons fill m_BuffIcon from slot 0 in this order, up to five, so the array needs that
        // many slots. A resistance icon replaces the plain sleep or silence icon.
        int nBuffIndex = 0;
        //免疫魔抗
        if ( aMapData.nosp > 0 )
        {
            m_BuffIcon[nBuffIndex++].LoadAndSetIconExbyAtlas( "nosp", "ui05", true );
        }
        //眩晕 睡眠 沉默 isstun
        if (aMapData.resistDizzy > 0)
        {
            //免疫眩晕
            m_BuffIcon[nBuffIndex++].LoadAndSetIconExbyAtlas( "Anti_Spin", "ui05", true );
        }
        if (aMapData.resistSleep > 0)
        {
            m_BuffIcon[nBuffIndex++].LoadAndSetIconExbyAtlas( "Anti_Sleep", "ui05", true );
        }
        else if (aMapData.sleep > 0)
        {
            m_BuffIcon[nBuffIndex++].LoadAndSetIconExbyAtlas( "sleep", "ui05", true );
        }
        if (aMapData.resistSilent > 0)
        {
            m_BuffIcon[nBuffIndex++].LoadAndSetIconExbyAtlas( "Anti_Silent", "ui05", true );
        }
        else if (aMapData.silent > 0)
        {
            m_BuffIcon[nBuffIndex++].LoadAndSetIconExbyAtlas( "silent", "ui05", true );
        }
        if ( aMapData.poison > 0 )
        {
            m_BuffIcon[nBuffIndex++].LoadAndSetIconExbyAtlas( "poison", "ui05", true );
        }
      
        if ( nBuffIndex == 0 )
        {
            m_LimitTip.SetActive(false);
        }
        else
        {
            // The tip's width is 50 per icon plus 16, so three icons give 166.
            m_LimitTip.transform.localScale = new Vector3(16 + 50 * nBuffIndex, m_LimitTip.transform.localScale.y, m_LimitTip.transform.localScale.z);
        }
    }

    public void SetStatus(bool bClear)
    {
        string szClearStr;
        string szPlayAgainStr;
        if(GData.CheckCountry_CH())
        {
            szClearStr = "MapClear_CN";
            szPlayAgainStr = "MapNew_CN";
        }
        else
        {
            szClearStr = "MapClear";
            szPlayAgainStr = "MapNew";
        }
        
        if ( bClear )
        {
            m_MapStatus.LoadAndSetIconExbyAtlas( szClearStr, "ui05", true );
            // The status sprite's parent must carry a TweenScale. Marking the entry as not cleared
            // does not re-enable it.
            m_MapStatus.gameObject.transform.parent.GetComponent<TweenScale>().enabled = false;
        }
        else
        {
            m_MapStatus.LoadAndSetIconExbyAtlas( szPlayAgainStr, "ui05", true );
        }
    }

    /// <summary>
    /// Opens the AP recovery window under this object's parent, plays its opening tween and
    /// registers it with the back-key stack.
    /// </summary>
    private void RecoverAp()
    {
        MainScreen.self.OpenRecoverApWnd( this.transform.parent.gameObject, new Vector3( 0.0f, 0.0f, -1500.0f ) );
        MainScreen.self.m_RecoverApWnd.m_Tween.Play( true );
        MainScreen.self.m_BackKeys.AddWnd( BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.RECOVER_AP_WND );
    }

    /// <summary>
    /// Hides this entry, records the back-key route to the map, closes MapWnd2 and opens the
    /// melting pot.
    /// </summary>
    private void OpenMeltingPotWnd()
    {
        this.gameObject.SetActive( false );
        MainScreen.self.m_BackKeys.AddWnd( BackKeys.BackBtnType.MAP_WND_NOW, BackKeys.BackBtnType.HERO_MELTING_POT_WND );
        GeneralWnd<MapWnd2>.DestroyWnd();
        MainScreen.self.OpenMeltingPotWnd(false, false);
    }
}
