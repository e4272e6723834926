namespace Cross
{
    public class CMainTask
    {
        /// <summary>String ids of the texts the party page builds (the same as PartyWnd's 1181 and 1182).</summary>
        public enum Attr_Text : uint
        {
            LINKTIP_1 = 1181,
            LINKTIP_2 = 1182,
        }
    }
}
