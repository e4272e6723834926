/*
 * Four byte-backed draw card types, gold, link, point and reload, numbered 0 to 3.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public enum E_DrawCardType : byte
    {
        E_Gold = 0,
        E_Link = 1,
        E_Point = 2,
        E_Reload = 3,
    }
}
