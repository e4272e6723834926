/// <summary>
/// FB quest window of the quest list, opened and closed through GeneralWnd.
/// </summary>
public class FBQuestWnd : GeneralWnd<FBQuestWnd>
{
}
