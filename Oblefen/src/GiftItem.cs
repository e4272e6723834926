/*
 * Factory for a gift icon: Create loads the GiftItem prefab, parents it under the given transform
 * at a local position, and activates it.
 */
using UnityEngine;

public class GiftItem : MonoBehaviour 
{
    public UISprite m_Icon;

    public static GiftItem Create(Transform parent, Vector3 pos)
    {
        GiftItem t_GiftItem = GData.dataLoadManager.LoadObject("GiftItem", "ResGUI/MailWnd/").GetComponent<GiftItem>();
        t_GiftItem.transform.parent = parent;
        t_GiftItem.transform.localPosition = pos;
        NGUITools.SetActive(t_GiftItem.gameObject, true);
        return t_GiftItem;
    }
}
