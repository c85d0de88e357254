/*
 * Lazily created singleton that turns a bare asset name into a relative path by prefixing a folder
 * for images, data or sounds; for example getIconPath("hero") returns "image/hero".
 */
using UnityEngine;

public class ResourceManager
{
    protected static ResourceManager _instance;

    protected ResourceManager()
    {
    }

    public static ResourceManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ResourceManager();

            return _instance;
        }
    }

    public string getIconPath(string name)
    {
        return "image/" + name;
    }

    public string getDataPath(string name)
    {
        return "data/" + name;
    }

    public string getSoundPath(string name)
    {
        return "sound/" + name;
    }
}
