// Stand-in for the Unity engine (host): key codes (Unity's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        K = 107,
        Menu = 319,
    }
}
