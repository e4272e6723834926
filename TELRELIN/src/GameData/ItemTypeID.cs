namespace TELRELIN.GameData
{
    /// <summary>Item types (_ITEMDATA_.cType) the shop tells apart.</summary>
    public enum ItemTypeID
    {
        ITEM_EQUIP_TYPE = _ITEMDATA_.TYPE.EQUIP_T,
    }
}
