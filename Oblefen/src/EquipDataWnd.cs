/// <summary>
/// An equipment data window whose one shared instance GeneralWnd keeps.
/// </summary>
public class EquipDataWnd : GeneralWnd<EquipDataWnd> { }
