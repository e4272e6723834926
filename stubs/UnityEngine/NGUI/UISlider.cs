// Stand-in for the NGUI toolkit: UISlider, a value from 0 to 1, snapped to numberOfSteps when set.
// A change sends functionName with the new value, as NGUI's slider does.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public int numberOfSteps = 0;

    /// <summary>Receives functionName with the value on a change. When unset, the message goes up the
    /// hierarchy (the prefab's receiver, the window holding the slider, is not built).</summary>
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";

    float mValue = 1f;

    public float sliderValue
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            if (v == mValue) return;
            mValue = v;
            if (string.IsNullOrEmpty(functionName)) return;
            if (eventReceiver != null)
            {
                eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
                return;
            }
            for (Transform t = transform; t != null; t = t.parent)
                t.gameObject.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
        }
    }
}
