// Stand-in for the Unity engine (host): a downloaded bundle of assets (its contents are not read).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
