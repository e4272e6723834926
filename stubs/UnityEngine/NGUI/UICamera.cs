// Stand-in for the NGUI toolkit: UICamera, which turns touches into messages to the touched object.
// Player-facing (stand-in members, called by the player for the person at the keyboard):
//   UICamera.Press(go, true)  - a finger goes down on go: OnSelect (on a newly selected object) and OnPress(true);
//   UICamera.Press(go, false) - the finger is lifted: OnPress(false), then OnClick if go was the object pressed;
//   UICamera.Click(go)        - both at once, in NGUI's order.
// Run frames between the two Press calls for a long press. The messages reach go's UIEventListener
// (onPress, onClick) and every other component of go with an OnPress/OnClick method.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject current;
        public GameObject pressed;
        public bool dragStarted = false;
    }

    /// <summary>The touch being processed, or null when there is none.</summary>
    public static MouseOrTouch currentTouch = null;
    /// <summary>The object that has the input focus.</summary>
    public static GameObject selectedObject = null;

    static MouseOrTouch mTouch = new MouseOrTouch();

    public static void Press(GameObject go, bool pressed)
    {
        currentTouch = mTouch;
        if (pressed)
        {
            mTouch.current = go;
            mTouch.pressed = go;
            mTouch.dragStarted = false;
            if (selectedObject != go)
            {
                if (selectedObject != null) selectedObject.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
                selectedObject = go;
                go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            }
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (mTouch.pressed == go && !mTouch.dragStarted)
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            mTouch.pressed = null;
        }
        currentTouch = null;
    }

    public static void Click(GameObject go)
    {
        Press(go, true);
        Press(go, false);
    }
}
