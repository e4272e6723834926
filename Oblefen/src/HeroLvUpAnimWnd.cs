/// <summary>
/// A window type with no members of its own; all its behaviour comes from GeneralWnd.
/// </summary>
public class HeroLvUpAnimWnd : GeneralWnd<HeroLvUpAnimWnd>
{
}
