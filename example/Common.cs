using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What every scene holds: the Canvas, lgameDatas with the prefabs, and soundManager.
/// </summary>
public static class Common
{
    public static GameObject canvas()
    {
        GameObject go = new GameObject("Canvas");
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(keepSize.m_designWidth, keepSize.m_designHeight);
        return go;
    }

    /// <summary>
    /// A UI child of parent, with a RectTransform.
    /// </summary>
    public static GameObject uiObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent);
        return go;
    }

    public static Text label(string name, Transform parent, string text)
    {
        Text t = uiObject(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A button with a "Text" child, calling action when pressed.
    /// </summary>
    public static Button button(string name, Transform parent, string text, UnityEngine.Events.UnityAction action)
    {
        GameObject go = uiObject(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        label("Text", go.transform, text);
        if (action != null)
        {
            b.onClick.AddListener(action);
        }
        return b;
    }

    public static void addShared()
    {
        GameObject datas = new GameObject("lgameDatas");
        datas.SetActive(false);
        lgameDatas d = datas.AddComponent<lgameDatas>();
        d.indexData = Resources.Load("data/index") as TextAsset;
        LgameScene.fillPrefabs(d);

        GameObject message = EngineHost.Prefab("messagePanel");
        // Placed from the bottom-left of the message layer, as lgameManager.showMessageBox places it.
        RectTransform messageRect = message.AddComponent<RectTransform>();
        messageRect.anchorMin = messageRect.anchorMax = Vector2.zero;
        MessagePanel panel = message.AddComponent<MessagePanel>();
        panel.m_note = label("note", message.transform, "");
        button("okBtn", message.transform, "OK", panel.okBtn);
        d.messagePanelPFB = message;
        datas.SetActive(true);

        GameObject sound = new GameObject("soundManager");
        sound.SetActive(false);
        GameObject player = EngineHost.Prefab("soundPlayer");
        player.AddComponent<AudioSource>();
        player.AddComponent<soundPlayer>();
        sound.AddComponent<soundManager>().playerPFB = player;
        sound.SetActive(true);
    }
}
