// Stand-in for the NGUI toolkit: UIDragPanelContents, which marks an object as dragging its panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
}
