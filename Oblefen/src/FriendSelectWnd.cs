/// <summary>
/// A friend selection window whose one shared instance GeneralWnd keeps.
/// </summary>
public class FriendSelectWnd : GeneralWnd<FriendSelectWnd>
{
}
