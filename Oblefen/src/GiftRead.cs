/*
 * Gift detail panel shown by GiftBoxWnd.OpenGiftRead: SetData places the item grid below the
 * content label, rebuilds its GiftItem icons and plays the slide-in tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftRead : MonoBehaviour 
{
    public GiftBoxWnd m_GiftBoxWnd;
    public TweenPosition m_GiftRead;
    public UILabel m_SendTime;
    public UILabel m_Content;
    public UIGrid m_Grid;

    
    public List<GiftItem> m_ItemObjList = new List<GiftItem>();

    void Start()
    {

    }

    public void SetData()
    {
        // The grid sits 80 units below the label's scaled bottom. With the label at y 100,
        // relative height 2 and scale 30, y becomes 100 - 60 - 80 = -40.
        m_Grid.transform.localPosition = new Vector3(-180, m_Content.transform.localPosition.y - m_Content.relativeSize.y * m_Content.transform.localScale.y - 80, 0);

        // Each call replaces earlier items with 12 new ones.
        foreach (GiftItem t_OldItem in m_ItemObjList)
        {
            Destroy(t_OldItem.gameObject);
        }
        m_ItemObjList.Clear();

        for (int i = 0; i < 12; i++)
        {
            GiftItem t_GiftItem = GiftItem.Create(m_Grid.transform, new Vector3(0, 0, -1));

            m_ItemObjList.Add(t_GiftItem);
        }

        m_GiftRead.Play(true);
    }
}
