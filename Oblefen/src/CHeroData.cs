using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// A hero sent into a battle before its CHero is built: its record and its place in the line-up
/// (0 to 5). The battle window builds the CHero with the side's workshop techs.
/// </summary>
public class CHeroData
{
    public DB_HERO_DATA pDBData;
    public int nPos;

    public CHeroData(DB_HERO_DATA dbData, int pos)
    {
        pDBData = dbData;
        nPos = pos;
    }
}
