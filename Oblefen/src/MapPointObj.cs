/*
 * Builds map point markers from map point data, in two sizes. Create loads the full prefab at the
 * point's build position with its picture, name and status text. SmallCreate loads the small
 * prefab at a reduced position and puts the status, or the name when the status is empty, in the
 * name label. Both set the from and to colors of the status tween.
 */
using Oblefen.Tasks;
using UnityEngine;

public class MapPointObj: MonoBehaviour
{
    public TweenColor           m_MapPointStatusTween;

    public UISprite             m_MapPointPic;
    public UILabel              m_MapPointName;
    public UILabel              m_MapPointStatus;

    public UIDragPanelContents  m_DragContent;

    public TELRELIN.GameData._MAPPOINTDATA_ m_MapPointData;

    /// <summary>
    /// aBuildPlace needs at least two entries, for x and y. The object is named by point ID and
    /// placed at z -5, and omitted colors are new Color() with all components zero.
    /// </summary>
    public static MapPointObj Create(Transform Parent, TELRELIN.GameData._MAPPOINTDATA_ aMapPointData, string pStatus, Color colorFrom = new Color(), Color colorTo = new Color() )
    {
        MapPointObj self = GData.dataLoadManager.LoadObject( "MapPointObj", "ResGUI/MapWnd/" ).GetComponent<MapPointObj>();

        self.transform.parent           = Parent;
        self.transform.localPosition    = new Vector3( aMapPointData.aBuildPlace[0], aMapPointData.aBuildPlace[1], -5);
        self.gameObject.name            = aMapPointData.id.ToString();
        NGUITools.SetActive( self.gameObject, true );

        self.m_MapPointData = aMapPointData;
        self.m_MapPointPic.LoadAndSetIconExbyAtlas( aMapPointData.pMapPointPicID, "ui17", true );
        self.m_MapPointName.text = aMapPointData.pMapPointName;
        self.m_MapPointStatus.text = pStatus;

        self.m_MapPointStatusTween.from = colorFrom;
        self.m_MapPointStatusTween.to   = colorTo;

        return self;
    }

    public static MapPointObj SmallCreate( Transform Parent, TELRELIN.GameData._MAPPOINTDATA_ aMapPointData, string pStatus, Color colorFrom = new Color(), Color colorTo = new Color() )
    {
        MapPointObj self = GData.dataLoadManager.LoadObject( "SmallMapPointObj", "ResGUI/MapWnd/" ).GetComponent<MapPointObj>();

        self.transform.parent = Parent;
        // Positions are scaled by 0.42, so a build place of (500, 300) gives (210, 126).
        self.transform.localPosition =  new Vector3( aMapPointData.aBuildPlace[0] * 0.42f,
                                                     aMapPointData.aBuildPlace[1] * 0.42f,
                                                    -5 );
        self.gameObject.name = aMapPointData.id.ToString();

        NGUITools.SetActive( self.gameObject, true );

        self.m_MapPointData = aMapPointData;

        // Merchant points all use the "1_s" picture; other points use their own picture ID plus
        // "_s".
        string szPic = (aMapPointData.cMapType == TELRELIN.GameData._MAPPOINTDATA_.MAP_TYPE.MERCHANT) ? "1_s" : aMapPointData.pMapPointPicID + "_s";
        self.m_MapPointPic.LoadAndSetIconExbyAtlas( szPic, "ui17", true );

        // An empty status shows the point name instead; m_MapPointStatus is not set here.
        self.m_MapPointName.text = pStatus == string.Empty ? aMapPointData.pMapPointName : pStatus;
        
        self.m_MapPointStatusTween.from = colorFrom;
        self.m_MapPointStatusTween.to   = colorTo;

        return self;
    }
}
