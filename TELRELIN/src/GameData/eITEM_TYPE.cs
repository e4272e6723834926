namespace TELRELIN.GameData
{
    /// <summary>Item types (_ITEMDATA_.cType) the rank-up window tells apart.</summary>
    public enum eITEM_TYPE
    {
        eIT_JEWELRY = _ITEMDATA_.TYPE.EQUIP_T,
    }
}
