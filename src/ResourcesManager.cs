using UnityEngine;

/// <summary>
/// Loads the skin assets. No asset bundles are built, so every asset comes from Resources (a
/// bundle request by the asset's name) and Initialize has nothing to prepare.
/// </summary>
public static class ResourcesManager
{
    public static void Initialize()
    {
    }

    public static T LoadResource<T>(string path, bool fromBundle) where T : Object
    {
        return Resources.Load<T>(path);
    }
}
