// Builds the normal level scene (lgame) in code, standing in for the Unity scene file, and the level
// prefabs lgameDatas holds: the objects, components, prefabs and button wiring the scene held.
using UnityEngine;
using UnityEngine.UI;

public static class LgameScene
{
    // The level prefabs: string and image objects with their parts, the background and its effect.
    public static void fillPrefabs(lgameDatas d)
    {
        GameObject lockPFB = EngineHost.Prefab("lock");
        lockPFB.AddComponent<SpriteRenderer>().sprite = Resources.Load("image/lock", typeof(Sprite)) as Sprite;

        GameObject str = EngineHost.Prefab("StringObject");
        StringObject so = str.AddComponent<StringObject>();
        so.char_zh = charPrefab("char_zh", 0);
        so.char_en_u = charPrefab("char_en_u", 1);
        so.char_en_l = charPrefab("char_en_l", 2);
        so.lockPFB = lockPFB;
        d.StringObjectPFB = str;

        GameObject item = EngineHost.Prefab("imageItem");
        ImageItem ii = item.AddComponent<ImageItem>();
        ii.m_sprite = item.AddComponent<SpriteRenderer>();
        item.AddComponent<BoxCollider>();
        GameObject img = EngineHost.Prefab("ImageObject");
        ImageObject io = img.AddComponent<ImageObject>();
        io.imageItemPFB = item;
        io.lockPFB = lockPFB;
        d.ImageObjectPFB = img;

        GameObject bg = EngineHost.Prefab("gameBg");
        bg.AddComponent<SpriteRenderer>();
        bg.AddComponent<sprite3dFillScreen>();
        d.gameBgImagePFB = bg;

        d.gameBgEffectPFB = EngineHost.Prefab("gameBgEffect");
    }

    // One character: m_chType 0 wide, 1 upper case, 2 lower case; the collider is the character's
    // box at the default size 30.
    static GameObject charPrefab(string name, int type)
    {
        GameObject pfb = EngineHost.Prefab(name);
        CharItem ci = pfb.AddComponent<CharItem>();
        ci.m_chType = type;
        TextMesh tm = pfb.AddComponent<TextMesh>();
        tm.fontSize = 30;
        pfb.AddComponent<BoxCollider>().size = new Vector3(ci.getFontWidth(), 3, 0.001f);
        return pfb;
    }

    public static void build()
    {
        bool first = lgameDatas.Instance == null;
        GameObject canvas = Common.canvas();
        Common.addShared();
        if (first)
        {
            startFirstLevel();
            return;
        }

        // The top bar: icon, title, the note line on its background, the refresh button.
        RectTransform top = rect("normal_top_panel", canvas.transform, new Vector2(0, 518), new Vector2(640, 100));
        top.gameObject.SetActive(false);
        keepSize ks = top.gameObject.AddComponent<keepSize>();
        ks.m_scaleType = keepSize.keepType.WIDTH;
        ks.m_pos = keepSize.posKeep.MIDDLE_TOP;
        normal_top_panel tp = top.gameObject.AddComponent<normal_top_panel>();
        // From the bar's bottom-left, as normal_top_panel.setIcon places it.
        RectTransform icon = rect("icon", top, new Vector2(50, 50), new Vector2(80, 80));
        icon.anchorMin = icon.anchorMax = Vector2.zero;
        tp.m_icon = icon.gameObject.AddComponent<Image>();
        tp.m_title = text("title", top, new Vector2(-60, 20), new Vector2(300, 40), "");
        tp.m_noteBgTransform = rect("noteBg", top, new Vector2(0, -25), new Vector2(400, 40));
        tp.m_note = text("note", tp.m_noteBgTransform, Vector2.zero, new Vector2(400, 40), "");
        Button refresh = rect("refreshBtn", top, new Vector2(270, 0), new Vector2(80, 80)).gameObject.AddComponent<Button>();
        refresh.onClick.AddListener(tp.RefrashButtonClicked);
        text("Text", refresh.transform, Vector2.zero, new Vector2(80, 80), "重来");
        top.gameObject.SetActive(true);

        // The rocker takes the touches on the lower part of the screen.
        RectTransform rk = rect("rocker", canvas.transform, new Vector2(0, -268), new Vector2(640, 600));
        rk.gameObject.SetActive(false);
        keepSize rks = rk.gameObject.AddComponent<keepSize>();
        rks.m_scaleType = keepSize.keepType.WIDTH;
        rks.m_pos = keepSize.posKeep.MIDDLE_BOTTOM;
        rocker r = rk.gameObject.AddComponent<rocker>();
        r.m_rectTransform = rk;
        r.bgImage = rect("rockerBg", rk, Vector2.zero, new Vector2(400, 400));
        r.bgImage.gameObject.AddComponent<Image>();
        r.spriteImage = rect("rockerSprite", rk, Vector2.zero, new Vector2(160, 160));
        r.spriteImage.gameObject.AddComponent<Image>();
        r.info = text("info", rk, new Vector2(0, 250), new Vector2(400, 60), "");
        rk.gameObject.SetActive(true);

        GameObject ui = new GameObject("game_ui_manager");
        ui.AddComponent<game_ui_manager>().m_panlePFB = new GameObject[0];

        // The player: its sprite and collider are set by lgame from the level's data.
        GameObject player = EngineHost.Prefab("player");
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<BoxCollider>();
        player.AddComponent<lgamePlayer>();

        GameObject scene = new GameObject("lgame");
        scene.SetActive(false);
        lgame game = scene.AddComponent<lgame>();
        game.playerPFB = player;
        game.m_rocker = r;
        game.m_topPanel = tp;
        scene.SetActive(true);
    }

    // Loaded as the first scene, lgame has no session yet: the first normal level of the index is
    // started through lgameManager, as the title's chapter select would start it.
    static void startFirstLevel()
    {
        lgameDatas d = lgameDatas.Instance;
        for (int i = 0; i < d.SessionCount; ++i)
        {
            sessionData s = sessionDescription.instance().createSessionData(d.getSessionData(i), d.getSessionName(i), false);
            if (s != null && s.uiType == sessionData.UIType.normal)
            {
                lgameManager.instance().SessionIndex = i;
                lgameManager.instance().startGame();
                return;
            }
        }
    }

    static RectTransform rect(string name, Transform parent, Vector2 pos, Vector2 size)
    {
        RectTransform t = (RectTransform)Common.uiObject(name, parent).transform;
        t.anchoredPosition = pos;
        t.sizeDelta = size;
        return t;
    }

    static Text text(string name, Transform parent, Vector2 pos, Vector2 size, string s)
    {
        Text t = rect(name, parent, pos, size).gameObject.AddComponent<Text>();
        t.text = s;
        return t;
    }
}
