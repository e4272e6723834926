/*
 * A help entry table, keyed by id, each row a title and text.
 */
namespace TELRELIN.GameData
{
    public class _HELPDATA_ : _GAMEDATA_<uint, _HELPDATA_>
    {
        public uint id;
        public string pTitle = string.Empty;
        public string pContent = string.Empty;
    }
}
