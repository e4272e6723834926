/*
 * Sizes one help entry's frame to fit its text. SetData fills the title and content labels,
 * estimates the content's line count, and then stretches the background and four border pieces to
 * match that height.
 */
using TELRELIN.GameData;
using UnityEngine;

public class HelpObj : MonoBehaviour
{
    public UILabel m_Title;
    public UILabel m_Content;
    public GameObject m_BgBlack;
    public GameObject[] m_TextCheckerParent;
    public UISprite[] m_TextChecker;
            
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void SetData(_HELPDATA_ helpData)
    {
        // A null record leaves the labels and frame untouched.
        if (helpData == null)
        {
            return;
        }

        m_Title.text = helpData.pTitle;
        m_Content.text = helpData.pContent;

        // The 64 is added back below, so empty content ends with fFrameHeight = 244 and
        // SizeValue = 180.
        float fFrameHeight = 244;
        float SizeValue = fFrameHeight - 64;

        if(!string.IsNullOrEmpty(m_Content.text))
        {
            // The line count is the label height in character units divided by the line pitch,
            // truncated. Example: relativeSize.y 3, charSize 20 and gap 4 give 60 / 24 = 2.5, so 2
            // lines.
            int nLineCount = (int)((m_Content.relativeSize.y * m_Content.font.bmFont.charSize) / (m_Content.font.bmFont.charSize + m_Content.m_Gap.y));
            // Continuing the example with localScale.y 20: 2 * (20 + 4) + 60 = 108, so the frame
            // height becomes 172.
            SizeValue = nLineCount * (m_Content.transform.localScale.y + m_Content.m_Gap.y) + 60;
        }
        
        fFrameHeight = SizeValue + 64;

        // Only parents 1 and 3 move down to the frame bottom. Parents 0 and 2 keep their
        // positions.
        m_TextCheckerParent[1].transform.localPosition = new Vector3(m_TextCheckerParent[1].transform.localPosition.x, -(fFrameHeight), m_TextCheckerParent[1].transform.localPosition.z);
        m_TextCheckerParent[3].transform.localPosition = new Vector3(m_TextCheckerParent[3].transform.localPosition.x, -(fFrameHeight), m_TextCheckerParent[3].transform.localPosition.z);

        // Each of the four pieces is scaled to half the frame height, so both arrays need at least
        // four entries.
        m_TextChecker[0].transform.localScale = new Vector3(m_TextChecker[0].transform.localScale.x, fFrameHeight / 2, 1);
        m_TextChecker[1].transform.localScale = new Vector3(m_TextChecker[1].transform.localScale.x, fFrameHeight / 2, 1);
        m_TextChecker[2].transform.localScale = new Vector3(m_TextChecker[2].transform.localScale.x, fFrameHeight / 2, 1);
        m_TextChecker[3].transform.localScale = new Vector3(m_TextChecker[3].transform.localScale.x, fFrameHeight / 2, 1);       
        // The background uses SizeValue, which is 64 shorter than the frame.
        m_BgBlack.transform.localScale = new Vector3(m_BgBlack.transform.localScale.x, SizeValue, 1);
    }
}
