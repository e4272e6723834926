/*
 * Byte-backed rank variants; written as their number in the text form.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public enum TRANSFORM_RANK_VARIA : byte
    {
        NORMAL = 0,
        DEITY = 1,
        HARD = 2,
    }
}
