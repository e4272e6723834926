using UnityEngine;

/// <summary>
/// Loads prefabs by resource path and returns live copies named after the prefab.
/// </summary>
public class DataLoadManager : MonoBehaviour
{
    public GameObject LoadObject(string name, string path)
    {
        string fullPath = path.EndsWith("/") ? path + name : path + "/" + name;
        Object res = Resources.Load(fullPath, typeof(GameObject));
        if (res == null)
        {
            Debug.LogError("LoadObject failed: " + fullPath);
            return null;
        }
        GameObject obj = (GameObject)Instantiate(res);
        obj.name = name;
        return obj;
    }

    public GameObject LoadEx(string path, string name)
    {
        return LoadObject(name, path);
    }

    /// <summary>
    /// Skill and rank effects live beside the skill pictures.
    /// </summary>
    public GameObject LoadParticleObject(string name)
    {
        return LoadObject(name, "ResDATA/SKILL/PIC/");
    }
}
