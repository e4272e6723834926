/*
 * Shows a detail popup for one hero chosen from a hero box, with buttons to confirm or cancel.
 * SetData fills the labels from the hero record and starts an async load of the hero picture. It
 * also picks a job icon from the attribute. When the picture loads, SetPicActive starts a looping
 * sprite animation, finding the hero group again from the id that SetData wrote into the sprite
 * object's name. Receive posts a use-box packet with ItemDataWnd's item id and HeroAppointWnd's
 * chosen hero id. Cancel and receive both restore the back button and the ball colliders that
 * HeroAppointWnd turned off when it opened this popup.
 */
using System;
using GameData = TELRELIN.GameData;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class AppointHeroBoxData : GeneralWnd<AppointHeroBoxData>
{

    public GameObject m_ReceiveButton;
    public GameObject m_CancelButton;

    public GameObject m_HeroObj;
    public UILabel m_HeroName;
    public UILabel m_HeroCost;
    public UILabel m_HeroHP;
    public UILabel m_HeroATK;
    public UILabel m_HeroDEF;
    public UISprite m_HeroPic;
    public UISprite m_HeroRankPic;
    public UISprite m_HeroJob;
    private GameData._HERODATA_ m_HeroData = null;
    public UISpriteAnimation m_HeroAni;

    // Use this for initialization
    void Start()
    {
        if (m_CancelButton != null)
            UIEventListener.Get(m_CancelButton.gameObject).onClick = CloseAppointWnd;
        if (m_ReceiveButton != null)
            UIEventListener.Get(m_ReceiveButton.gameObject).onClick = UseAppoitHeroBox;
    }

    void CloseAppointWnd(GameObject obj)
    {
        // Reverses what HeroAppointWnd.ClickHero did: it shows the back button again, removes this
        // popup, then re-enables the hero ball colliders.
        BackKeys.self.m_BackBtn.gameObject.SetActive(true);
        DestroyWnd();
        HeroAppointWnd.m_Self.OpenCollider();
    }

    void UseAppoitHeroBox(GameObject obj)
    {
        // An item id of 0 means no box is selected, so no packet is sent and the popup stays as it
        // is.
        if (ItemDataWnd.m_Self.m_ItemID == 0)
        {
            return;
        }
        NetworkTask.PostPacket(new C2M_UseAppointHeroBox()
        {
            AppointHeroBoxID = ItemDataWnd.m_Self.m_ItemID,
            ChoiceHeroID = HeroAppointWnd.m_Self.m_ChoiceHeroID
        });

        // Unlike cancel, this path does not call DestroyWnd. It only restores the back button and
        // the ball colliders.
        BackKeys.self.m_BackBtn.gameObject.SetActive(true);

        HeroAppointWnd.m_Self.OpenCollider();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(GameData._HERODATA_ heroData)
    {


        // For a missing hero an alert with string 8707 is shown, and the widgets keep whatever
        // they showed before.
        if (heroData == null)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), GameData._STRINGDATA_.GetString(8707), null, false);
            return;
        }


        m_HeroData = heroData;
        m_HeroName.text = heroData.pName;
        m_HeroCost.text = string.Format(GameData._STRINGDATA_.GetString(8805), (int)heroData.uCost);
        m_HeroHP.text = heroData.nHP.ToString();
        m_HeroATK.text = heroData.nATK.ToString();
        m_HeroDEF.text = heroData.nDEF.ToString();
        m_HeroRankPic.spriteName = GameData._HERODATA_.GetPicName(heroData.cRank, GData.GetCountryString());

        var groupData = GameData._HEROGROUPDATA_.GetData(heroData.uPicid);
        // The group id is kept in the object name because SetPicActive receives only the sprite
        // and must look the group up again.
        m_HeroPic.gameObject.name = groupData.id.ToString();
        // The first frame is uSDPicID plus "w-00", so uSDPicID 12 gives "12w-00". SetPicActive
        // later uses the prefix "12w-" for the animation. m_HeroPic is handed back as the callback
        // argument.
        m_HeroPic.LoadAndSetIconEx(groupData.uSDPicID + "w-00", groupData.pPicPath, "ResDATA/MERC_PIC/" + groupData.pPicPath + "/", SetPicActive, m_HeroPic);

        // Attributes other than these three leave the job icon unchanged.
        switch (heroData.cAttrib)
        {
            case (byte)GameData._HERODATA_.JOBBING_ATTRIBUTE.ATTACK:
                m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R");
                break;
            case (byte)GameData._HERODATA_.JOBBING_ATTRIBUTE.DEFENCE:
                m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G");
                break;
            case (byte)GameData._HERODATA_.JOBBING_ATTRIBUTE.MAGIC:
                m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B");
                break;
            default:
                break;
        }

    }

    void SetPicActive(object obj)
    {
        // The callback argument arrives as object; anything that is not a UISprite is ignored.
        var heroPic = obj as UISprite;

        if (heroPic == null)
        {
            return;
        }

        var heroAni = heroPic.gameObject.GetComponent<UISpriteAnimation>();

        // Parses the numeric name written in SetData; Convert.ToUInt32 throws if the name is not a
        // number.
        var groupData = GameData._HEROGROUPDATA_.GetData(Convert.ToUInt32(heroPic.gameObject.name));

        heroAni.namePrefix = groupData.uSDPicID + "w-";
        // The animation plays at 8 frames a second and loops.
        heroAni.framesPerSecond = 8;
        heroAni.loop = true;
        NGUITools.SetActive(heroAni.gameObject, true);

    }
}
