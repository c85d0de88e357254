using UnityEngine;

/// <summary>
/// The update scene: update_scene (OnGUI) and update_logic on one object, each finding the other at Awake.
/// </summary>
public static class UpdateScene
{
    public static void build()
    {
        Common.canvas();
        Common.addShared();
        GameObject go = new GameObject("update");
        go.SetActive(false);
        go.AddComponent<update_scene>();
        go.AddComponent<update_logic>();
        go.SetActive(true);
    }
}
