// Stand-in for the Unity engine (host): application control; LoadLevel and Quit are passed to the host via Engine.
namespace UnityEngine
{
    public static class Application
    {
        public static bool runInBackground { get; set; }

        /// <summary>The only level is the start scene: asks the host to restart it.</summary>
        public static void LoadLevel(int index) { Engine.RestartRequested = true; }

        public static void Quit() { Engine.QuitRequested = true; }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }
}
