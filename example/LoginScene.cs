// Builds the title scene (lgame_login) in code, standing in for the Unity scene file: the objects,
// components, prefab and button wiring the scene held.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class LoginScene
{
    /// <summary>
    /// Order matters: the canvas exists before anything is parented to it, and Common.addShared
    /// builds lgameDatas, the message panel prefab and the sound manager before either title panel
    /// is made. The lgame_login and doscenein objects come only after the panel is built.
    /// </summary>
    public static void build()
    {
        Transform canvas = Common.canvas().transform;
        Common.addShared();

        // Only the exact title "classic" builds login_panel. Any other value, including the empty
        // default that Program passes when --title is absent, builds login_panel2.
        if (Host.title == "classic")
        {
            buildClassic(canvas);
        }
        else
        {
            buildPanel2(canvas);
        }

        new GameObject("lgame_login").AddComponent<lgame_login>();
        new GameObject("doscenein").AddComponent<doscenein>();
    }

    // login_panel2: touch to start, then new game / continue / chapter select / about.
    static void buildPanel2(Transform canvas)
    {
        GameObject root = panel("login_panel2", canvas, Vector2.zero).gameObject;
        // The root stays inactive while login_panel2 is added and its fields are filled, and is
        // activated at the end. Unity runs Awake and OnEnable on that activation, so they see
        // every panel, button and prefab already assigned.
        root.SetActive(false);
        login_panel2 p = root.AddComponent<login_panel2>();
        p.fadeTime = 0.5f;

        p.m_StartPanel = panel("StartPanel", root.transform, Vector2.zero);
        // The button's own caption is empty. Its label is then looked up by the name "Text", which
        // Common.button gives it, and the prompt is written there.
        Button start = button("startBtn", p.m_StartPanel, 0, -300, "", p.touchToStartClicked);
        p.m_StartBtnText = start.transform.Find("Text").GetComponent<Text>();
        p.m_StartBtnText.text = "点击屏幕开始";
        p.m_StartBtnText.gameObject.AddComponent<UIBaseItem>();

        p.m_newInPanel = panel("newInPanel", root.transform, Vector2.zero);
        button("newBtn", p.m_newInPanel, 0, 0, "新游戏", p.newBtnClicked);
        button("aboutBtn", p.m_newInPanel, 0, -150, "关于", p.aboutBtnClicked);

        p.m_finishedInPanel = panel("finishedInPanel", root.transform, Vector2.zero);
        button("newBtn", p.m_finishedInPanel, 0, 150, "新游戏", p.newBtnClicked);
        button("selectBtn", p.m_finishedInPanel, 0, 0, "选择章节", p.selectSessionBtn);
        button("aboutBtn", p.m_finishedInPanel, 0, -150, "关于", p.aboutBtnClicked);

        p.m_normalInPanel = panel("normalInPanel", root.transform, Vector2.zero);
        // Four buttons 150 apart, centred on the panel: 225, 75, -75, -225.
        button("continueBtn", p.m_normalInPanel, 0, 225, "继续游戏", p.continueBtn);
        button("newBtn", p.m_normalInPanel, 0, 75, "新游戏", p.newBtnClicked);
        button("selectBtn", p.m_normalInPanel, 0, -75, "选择章节", p.selectSessionBtn);
        button("aboutBtn", p.m_normalInPanel, 0, -225, "关于", p.aboutBtnClicked);

        // The back buttons go where touch to start goes: the menu that the progress calls for.
        p.m_aboutPanel = panel("aboutPanel", root.transform, Vector2.zero);
        Common.label("aboutText", p.m_aboutPanel, "文字冒险");
        button("backBtn", p.m_aboutPanel, 0, -400, "返回", p.touchToStartClicked);

        // Chapter buttons are placed down from the panel's origin, so it sits at the screen's top.
        p.m_sessionSelectPanel = panel("sessionSelectPanel", root.transform, new Vector2(0, 568));
        // Relative to the panel at y 568, this puts the back button at 568 - 1050 = -482 from the
        // canvas centre, near the bottom.
        button("backBtn", p.m_sessionSelectPanel, 0, -1050, "返回", p.touchToStartClicked);

        p.m_restartSessionSurePanel = panel("restartSessionSurePanel", root.transform, Vector2.zero);
        p.m_sureNote = Common.label("sureNote", p.m_restartSessionSurePanel, "");
        // Confirm and cancel sit side by side, 300 apart, at the same height.
        button("okBtn", p.m_restartSessionSurePanel, -150, -150, "确定", p.surePanelOk);
        button("cancelBtn", p.m_restartSessionSurePanel, 150, -150, "取消", p.surePanelCancel);

        p.m_FadePanel = panel("FadePanel", root.transform, Vector2.zero);
        // The panel is design-screen sized by panel(), and the image copies that size so the fade
        // covers the whole screen.
        p.m_FadeImage = Common.uiObject("FadeImage", p.m_FadePanel).AddComponent<Image>();
        ((RectTransform)p.m_FadeImage.transform).sizeDelta = p.m_FadePanel.sizeDelta;

        // The chapter button template: sessionBtn with its Text and lock image.
        GameObject pfb = EngineHost.Prefab("sessionBtn");
        // The template is 300 by 80, so the lock at x 120 sits 30 inside its right edge of 150.
        pfb.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 80);
        sessionBtn sb = pfb.AddComponent<sessionBtn>();
        pfb.AddComponent<Button>().onClick.AddListener(sb.selected);
        sb.m_text = Common.label("Text", pfb.transform, "");
        sb.m_lockImage = (RectTransform)Common.uiObject("lock", pfb.transform).transform;
        sb.m_lockImage.gameObject.AddComponent<Image>();
        sb.m_lockImage.anchoredPosition = new Vector2(120, 0);
        p.m_sessionBtnPFB = pfb;

        root.SetActive(true);
    }

    // login_panel: the animated title; its four characters close up, then a name is asked for.
    static void buildClassic(Transform canvas)
    {
        GameObject root = panel("login_panel", canvas, Vector2.zero).gameObject;
        root.SetActive(false);
        login_panel p = root.AddComponent<login_panel>();

        // The title strip and the clip panel below it share x -111, so the moving characters line
        // up under the title.
        p.chPanel = panel("chPanel", root.transform, new Vector2(-111, 300));
        p.chPanel.sizeDelta = new Vector2(400, 100);
        Common.label("chTitle", p.chPanel, "文字之旅");

        // moveCh[0] starts twice as far above moveCh[2] as moveCh[1] above and moveCh[3] below it,
        // so the three meet at its height together.
        p.clipPanel = panel("clipPanel", root.transform, new Vector2(-111, 0));
        p.clipPanel.sizeDelta = new Vector2(400, 300);
        string[] chars = { "文", "字", "之", "旅" };
        float[] ys = { 100, 50, 0, -50 };
        p.moveCh = new RectTransform[4];
        p.noteString = new Text[4];
        for (int i = 0; i < 4; ++i)
        {
            p.noteString[i] = Common.label("ch" + i, p.clipPanel, chars[i]);
            // The label's own transform is used, so moving moveCh[i] moves noteString[i]. The cast
            // holds because Common.uiObject gave it a RectTransform.
            p.moveCh[i] = (RectTransform)p.noteString[i].transform;
            p.moveCh[i].anchoredPosition = new Vector2(0, ys[i]);
        }

        p.clickBtn = button("clickBtn", root.transform, 0, -300, "开始", p.startClicked).transform;
        p.m_continurBtn = button("continueBtn", root.transform, 0, -450, "继续关卡", p.continueClicked);

        // A full design-size panel, shifted down 150, holding only the empty nameInput label.
        p.inputField = panel("inputField", root.transform, new Vector2(0, -150)).gameObject;
        p.nameInput = Common.label("nameInput", p.inputField.transform, "");

        root.SetActive(true);
    }

    /// <summary>
    /// Every panel is the size of the design screen. With the default centre anchors, pos moves its
    /// centre away from the parent's centre.
    /// </summary>
    static RectTransform panel(string name, Transform parent, Vector2 pos)
    {
        RectTransform t = (RectTransform)Common.uiObject(name, parent).transform;
        t.anchoredPosition = pos;
        t.sizeDelta = new Vector2(keepSize.m_designWidth, keepSize.m_designHeight);
        return t;
    }

    /// <summary>
    /// Common.button leaves the position at its default, so the offset is set here after parenting.
    /// The listener is added only when the action is not null.
    /// </summary>
    static Button button(string name, Transform parent, float x, float y, string text, UnityAction action)
    {
        Button b = Common.button(name, parent, text, action);
        ((RectTransform)b.transform).anchoredPosition = new Vector2(x, y);
        return b;
    }
}
