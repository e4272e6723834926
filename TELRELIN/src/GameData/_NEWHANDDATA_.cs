namespace TELRELIN.GameData
{
    /// <summary>One step of a new-hand guide: the guide group it belongs to and the text it shows.</summary>
    public class _NEWHANDDATA_ : _GAMEDATA_<uint, _NEWHANDDATA_>
    {
        public uint id;
        public uint uGroup;
        public uint uStringID;

        /// <summary>New-hand guide ids (NewHandWnd.ShowNewHand) named in code.</summary>
        public enum NEWHAND_TAG : uint
        {
            EQUIPWND = 30,
        }
    }
}
