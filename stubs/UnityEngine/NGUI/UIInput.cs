// Stand-in for the NGUI toolkit: UIInput, a text field.
// Player-facing (stand-in member): Submit(text) is the player typing text into the field and pressing
// Enter. The field is selected while the player presses it (UICamera sends OnSelect).
using UnityEngine;

public class UIInput : MonoBehaviour
{
    /// <summary>Receives functionName with the text on submit. When unset, the message goes up the
    /// hierarchy (the prefab's receiver, the window holding the field, is not built).</summary>
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";

    string mText = string.Empty;
    bool mSelected = false;

    public string text { get { return mText; } set { mText = value ?? string.Empty; } }

    public bool selected { get { return mSelected; } set { mSelected = value; } }

    void OnSelect(bool isSelected)
    {
        mSelected = isSelected;
    }

    /// <summary>Stand-in: the player types <paramref name="value"/> and presses Enter.</summary>
    public void Submit(string value)
    {
        text = value;
        mSelected = false;
        if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
        if (string.IsNullOrEmpty(functionName)) return;
        if (eventReceiver != null)
        {
            eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
            return;
        }
        for (Transform t = transform; t != null; t = t.parent)
            t.gameObject.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
    }
}
