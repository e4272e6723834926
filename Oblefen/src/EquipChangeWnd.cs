/*
 * Init keeps the hero and slot it is given and fills the icon and name from the equipment that
 * hero wears in that slot; ObjShow only turns the window on or off.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Shows the equipment a hero wears in one slot, for changing it.
/// </summary>
public class EquipChangeWnd : GeneralWnd<EquipChangeWnd>
{
    public UISprite m_Icon;
    public UILabel m_EquipName;

    public DB_HERO_DATA m_HeroDBData;
    public byte m_cEquipType;

    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    public void Init(DB_HERO_DATA heroDBData, byte equipType)
    {
        m_HeroDBData = heroDBData;
        m_cEquipType = equipType;
        // Only the weapon type reads uWeapon, and any other slot type reads uArmor. The id is
        // expected to have a row in the equipment table.
        _EQUIPDATA_ equipData = _EQUIPDATA_.GetData(equipType == (byte)EquipWnd.EquipType.WEAPON ? heroDBData.uWeapon : heroDBData.uArmor);
        m_Icon.LoadAndSetIconExbyItemIcon(equipData.pIcon, equipData.pPath);
        m_EquipName.text = equipData.pName;
    }
}
