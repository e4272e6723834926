// Stand-in for the NGUI toolkit: UICheckbox, an on/off toggle.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    bool mChecked = false;

    public bool isChecked { get { return mChecked; } set { mChecked = value; } }
}
