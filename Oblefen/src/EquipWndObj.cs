/*
 * Create loads a slot row from its prefab under the given parent and fills its icon, name and rank
 * from the equipment the hero wears in that slot. Each of its two buttons hides the equipment
 * window, opens the upgrade or change window for the same hero and slot through MainScreen, and
 * registers that window with the back keys. Going back then returns to the equipment window.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// One of a hero's two equipment slots on the equipment window, with its upgrade and change
/// buttons.
/// </summary>
public class EquipWndObj : MonoBehaviour
{
    public UISprite m_Icon;
    public UILabel m_EquipName;
    public UILabel m_EquipRank;
    public GameObject m_UpgradeBtn;
    public GameObject m_ChangeBtn;

    private DB_HERO_DATA m_HeroDBData;
    private byte m_cEquipType;

    public static EquipWndObj Create(Transform Parent, DB_HERO_DATA heroDBData, byte equipType)
    {
        EquipWndObj obj = GData.dataLoadManager.LoadObject("EquipWndObj", "ResGUI/EquipWnd/").GetComponent<EquipWndObj>();
        obj.transform.parent = Parent;
        obj.transform.localPosition = Vector3.zero;
        // The slot type's number becomes the object name, so the weapon row and the armor row get
        // different names.
        obj.name = equipType.ToString();
        NGUITools.SetActive(obj.gameObject, true);

        obj.m_HeroDBData = heroDBData;
        obj.m_cEquipType = equipType;
        // The weapon type picks uWeapon, and any other type picks uArmor.
        _EQUIPDATA_ equipData = _EQUIPDATA_.GetData(equipType == (byte)EquipWnd.EquipType.WEAPON ? heroDBData.uWeapon : heroDBData.uArmor);
        obj.m_Icon.LoadAndSetIconExbyItemIcon(equipData.pIcon, equipData.pPath);
        obj.m_EquipName.text = equipData.pName;
        obj.m_EquipRank.text = equipData.cRank.ToString();

        UIEventListener.Get(obj.m_UpgradeBtn).onClick = obj.OnClickUpgrade;
        UIEventListener.Get(obj.m_ChangeBtn).onClick = obj.OnClickChange;
        return obj;
    }

    void OnClickUpgrade(GameObject go)
    {
        EquipWnd.m_Self.ObjShow(false);
        MainScreen.self.OpenEquipUpgradeWnd(m_HeroDBData, m_cEquipType);
        // EQUIP_WND is paired as the window to show again when the upgrade window is left.
        // OnClickChange does the same for the change window.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.EQUIP_WND, BackKeys.BackBtnType.EQUIP_UPGRADE_WND);
    }

    void OnClickChange(GameObject go)
    {
        EquipWnd.m_Self.ObjShow(false);
        MainScreen.self.OpenEquipChangeWnd(m_HeroDBData, m_cEquipType);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.EQUIP_WND, BackKeys.BackBtnType.EQUIP_CHANGE_WND);
    }
}
