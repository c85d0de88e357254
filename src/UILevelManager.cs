using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's UI layers: one full-screen panel per LayerSettings.GameLayerType under "Canvas",
/// bottom first, plus the scene fade image above them and the shaking of panels.
/// </summary>
public class UILevelManager
{
    protected static UILevelManager _instance;

    protected Transform m_canvas;
    protected RectTransform[] m_levelPanels;

    protected UILevelManager()
    {
    }

    public static UILevelManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UILevelManager();

            return _instance;
        }
    }

    protected RectTransform createFullScreen(string name)
    {
        RectTransform rt = new GameObject(name).AddComponent<RectTransform>();
        rt.SetParent(m_canvas);
        rt.anchoredPosition = Vector2.zero;
        rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        rt.localScale = Vector3.one;
        return rt;
    }

    public void initLevelPanels()
    {
        m_canvas = GameObject.Find("Canvas").transform;
        string[] names = System.Enum.GetNames(typeof(LayerSettings.GameLayerType));
        m_levelPanels = new RectTransform[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            m_levelPanels[i] = createFullScreen("level_" + names[i]);
            m_levelPanels[i].gameObject.AddComponent<levelShake>();
        }
    }

    public Transform levelPanelTransform(int level)
    {
        return m_levelPanels[level];
    }

    /// <summary>
    /// Made last under the Canvas, so it lies above every panel.
    /// </summary>
    public Image CreateSceneFadeImage()
    {
        return createFullScreen("sceneFadeImage").gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// levels: layer numbers joined by ","; empty shakes every panel.
    /// </summary>
    public void shakeLevelPanel(string levels, float time, float distance)
    {
        if (levels.Length == 0)
        {
            foreach (RectTransform panel in m_levelPanels)
            {
                panel.GetComponent<levelShake>().shake(time, distance);
            }
            return;
        }
        foreach (string level in levels.Split(','))
        {
            m_levelPanels[int.Parse(level)].GetComponent<levelShake>().shake(time, distance);
        }
    }
}
