/// <summary>
/// An empty window class whose behavior all comes from GeneralWnd&lt;ItemSelectWnd&gt;.
/// </summary>
public class ItemSelectWnd : GeneralWnd<ItemSelectWnd> { }
