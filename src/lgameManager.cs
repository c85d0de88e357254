/*
 * Process-wide, lazily created game controller that tracks which session is loaded, saves progress
 * through PlayerDataManager and switches scenes. startGame builds a session from a name, from
 * debug data or from the current index, then loads the scene for its UI type; when nothing loads,
 * the game is marked finished and the login scene returns. Scene components take the pending
 * session through the LGame and LGameStory setters. sessionSuccess, sessionFailed and reloadGame
 * pick the next session and update the saved progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class lgameManager
{
    public bool debug;

    protected static lgameManager _instance;
    protected string _step;
    protected int m_nSessionIndex;
    protected sessionData m_currentSession;
    public lgame_login LoginGame;
    protected lgame m_lgame;
    protected lgame_story m_lgameStory;
    // 游戏的进度
    public int m_gameFinished = -1;
    public int m_gameMaxIndex = -1;
    public int m_gameContinueIndex = -1;

    // 切换到进行中的会话
    protected string _waitFinishSession = "";

    protected game_ui_manager m_uiManager;

    public MessagePanel messagePanel;

    public void setGameFinised(bool b)
    {
        m_gameFinished = b ? 1 : -1;
        PlayerDataManager.setData("finished", m_gameFinished);
    }

    public void setContinueIndex(int i)
    {
        m_gameContinueIndex = i;
        PlayerDataManager.setData("continueIndex", i);
    }

    // 纪录当前的游戏进度
    public void saveCurrentIndex(int i)
    {
        // Only raises the saved maximum, so replaying an earlier session never lowers it.
        if(i > m_gameMaxIndex)
        {
            m_gameMaxIndex = i;
            PlayerDataManager.setData("maxIndex", m_gameMaxIndex);
        }
    }

    public static lgameManager instance()
    {
        if (_instance == null)
        {
            _instance = new lgameManager();

            // Runs once, on first access, together with loading the saved progress below.
            Application.targetFrameRate = 30;
            // 读取记录数据
            _instance.m_gameFinished = PlayerDataManager.getIntData("finished", -1);
            _instance.m_gameMaxIndex = PlayerDataManager.getIntData("maxIndex", -1);
            _instance.m_gameContinueIndex = PlayerDataManager.getIntData("continueIndex", -1);
        }
        return _instance;
    }

    public int SessionIndex
    {
        get { return m_nSessionIndex; }
        set { m_nSessionIndex = value; }
    }

    public lgame LGame
    {
        get { return m_lgame; }
        set
        {
            m_lgame = value;
            if (m_lgame != null)
            {
                // The cast requires the pending session to be a sesstionNormalData; a null session
                // passes through as null.
                m_lgame.CurrentSession = (sesstionNormalData)m_currentSession;
            }
        }
    }

    public lgame_story LGameStory
    {
        get { return m_lgameStory; }
        set {
            m_lgameStory = value;
            if(m_lgameStory != null)
            {
                // Same rule for story scenes: the pending session must be a storyData or null.
                m_lgameStory.currentStoryData = (storyData)m_currentSession;
            }
        }
    }


    public game_ui_manager UIManager
    {
        get { return m_uiManager; }
        set { m_uiManager = value; }
    }

    public string step
    {
        get { return _step; }
        set
        {
            Debug.Log("game step = " + value);
            _step = value;
        }
    }

	public void startGame(string sessionName = "")
    {   
        // Cleared first, so a failed load below leaves null and falls through to the
        // finish-and-login path.
        m_currentSession = null; // 每次加载前需要置空
        string loadName = "";
        PlayerDataManager.setData("sessionName", sessionName);
        // Priority: an explicit name, then debug data when debug is set, then the session at
        // m_nSessionIndex.
        if (sessionName.Length > 0)
        {
            loadName = sessionName;
            string dt = lgameDatas.Instance.getSessionData(sessionName, ".json");
            if (dt != null && dt.Length > 0)
            {
                m_currentSession = sessionDescription.instance().createSessionData(dt, sessionName, false);
            }
        }
        else if (debug)
        {
            if(lgameDatas.Instance.debugDatas != null)
            {
                m_currentSession = sessionDescription.instance().createSessionData(lgameDatas.Instance.debugDatas.text, lgameDatas.Instance.debugDatas.name, false);
                loadName = lgameDatas.Instance.debugDatas.name;
            }
        }
        else
        {
            // Past the last index nothing is built, which is how finishing the final session ends
            // the game; with 10 sessions, index 10 leads to setGameFinised(true).
            if (m_nSessionIndex < lgameDatas.Instance.SessionCount)
            {
                string dt = lgameDatas.Instance.getSessionData(m_nSessionIndex);
                string nm = lgameDatas.Instance.getSessionName(m_nSessionIndex);
                loadName = nm;
                if (dt != null && dt.Length > 0)
                {
                    m_currentSession = sessionDescription.instance().createSessionData(dt, nm, false);
                }

            }
        }

        if (m_currentSession != null)
        {
            switch (m_currentSession.uiType)
            {
                case sessionData.UIType.normal:
                    // Returning here skips the finish handling; the loaded scene can pick up
                    // m_currentSession through the LGame or LGameStory setter.
                    Application.LoadLevel("lgame");
                    return;
                case sessionData.UIType.story:
                    Application.LoadLevel("lgame_story");
                    return;
            }
        }

        // Reached when nothing was loaded or the UI type matched neither case.
        setGameFinised(true);
        startLogin();
    }

    public void startLogin()
    {
        // Resetting the index makes the next index-based startGame begin at the first session.
        m_nSessionIndex = 0;
        Application.LoadLevel("lgame_login");
    }


    public void showMessageBox(string s)
    {
        if (messagePanel != null)
        {
            // The cached panel is reused; once it is destroyed, Unity's null comparison makes the
            // next call build a new one.
            messagePanel.setMessage(s);
        }
        else
        {
            // 防止出现消息窗口会被pannel窗口遮住
            RectTransform rect = GameObject.Instantiate(lgameDatas.Instance.messagePanelPFB).GetComponent<RectTransform>();
            rect.SetParent(UILevelManager.Instance.levelPanelTransform((int)LayerSettings.GameLayerType.message));
            messagePanel = rect.GetComponent<MessagePanel>();
            // Placed at the design centre, 320 by 568, at unit scale in the parent's units.
            rect.anchoredPosition = new Vector2(keepSize.m_designWidth / 2, keepSize.m_designHeight / 2);
            rect.localScale = Vector3.one;
            rect.GetComponent<MessagePanel>().setMessage(s);
        }
    }

    // 重启游戏
    public void reloadGame(string waitFinish, string name, int index)
    {
        m_nSessionIndex = index;
        // Setting the pending name before startGame makes the next sessionSuccess keep the index
        // instead of advancing it.
        _waitFinishSession = waitFinish;        
        startGame(name);
        // 处理游戏进度
        saveCurrentIndex(index);
        if (m_currentSession != null)
        {
            switch (m_currentSession.uiType)
            {
                case sessionData.UIType.normal:
                    break;
                case sessionData.UIType.story:
                    setContinueIndex(m_nSessionIndex);
                    break;
            }
        }
    }

    // 会话成功
    public void sessionSuccess(string nextName = "")
	{
        // 按指定的切换
        if (nextName.Length > 0)
        {
            startGame(nextName);
            return;
        }

        // The index advances only outside debug mode with no pending session; after
        // sessionFailed("x") and a win in "x", the index stays and the same index is loaded again.
        if (!debug && _waitFinishSession.Length == 0)
        {
            ++m_nSessionIndex;
            PlayerDataManager.setData("sessionIndex", m_nSessionIndex);
        }
        _waitFinishSession = "";

        PlayerDataManager.setData("waitFinishSession", _waitFinishSession);

        // Loads by index, and may end the game if the index ran past the last session.
        startGame();
        // 处理游戏进度
        saveCurrentIndex(m_nSessionIndex);
        if (m_currentSession != null)
        {
            switch (m_currentSession.uiType)
            {
                case sessionData.UIType.normal:
                    break;
                case sessionData.UIType.story:
                    setContinueIndex(m_nSessionIndex);
                    break;
            }
        }

    }

    // 会话失败
    public void sessionFailed(string nextName = "")
	{
        // A non-empty name becomes pending, so the following success returns to the current index
        // rather than advancing.
        _waitFinishSession = nextName;
        PlayerDataManager.setData("waitFinishSession", _waitFinishSession);

        if (nextName.Length > 0)
        {
            startGame(nextName);
            return;
        }
        // With no name the same index reloads, retrying the session.
        startGame();
    }
    
}
