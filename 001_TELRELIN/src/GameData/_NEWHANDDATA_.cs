namespace TELRELIN.GameData
{
    public class _NEWHANDDATA_
    {
        /// <summary>New-hand guide ids (NewHandWnd.ShowNewHand) named in code.</summary>
        public enum NEWHAND_TAG : uint
        {
            EQUIPWND = 30,
        }
    }
}
