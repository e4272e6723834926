/// <summary>
/// Declares no members; everything it has comes from GeneralWnd&lt;NewHeroWnd&gt;.
/// </summary>
public class NewHeroWnd : GeneralWnd<NewHeroWnd>
{
}
