// Builds the story scene (lgame_story) in code, standing in for the Unity scene file: the scene
// object with its prefabs and the sample story as its test asset.
using UnityEngine;
using UnityEngine.UI;

public static class StoryScene
{
    public static void build()
    {
        Common.canvas();
        Common.addShared();

        GameObject scene = new GameObject("lgame_story");
        scene.SetActive(false);
        lgame_story story = scene.AddComponent<lgame_story>();

        story.storyImagePFB = EngineHost.Prefab("storyImage");
        story.storyImagePFB.AddComponent<RectTransform>();
        story.storyImagePFB.AddComponent<Image>();
        story.storyImagePFB.AddComponent<UIImage>();

        story.storyComplexLabelPFB = EngineHost.Prefab("storyComplexLabel");
        story.storyComplexLabelPFB.AddComponent<RectTransform>();
        story.storyComplexLabelPFB.AddComponent<Text>();
        story.storyComplexLabelPFB.AddComponent<UIComplexLabel>();

        story.tackTouchPanelPFB = EngineHost.Prefab("tackTouchPanel");
        story.tackTouchPanelPFB.AddComponent<RectTransform>();
        story.tackTouchPanelPFB.AddComponent<tackTouchPanel>();

        // Played through the scene's debug path when the scene is loaded with no story data.
        story.testAssert = Resources.Load("data/story1") as TextAsset;
        scene.SetActive(true);
    }
}
