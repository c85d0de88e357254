/*
 * Acts as the shared base for a scene: it fades in when it starts, runs, fades out when GameFinish
 * is called, and then hands off to lgameManager according to the chosen callType. The Unity
 * messages Start, Update, OnGUI and OnDestroy only forward to virtual hooks that subclasses can
 * override. m_sceneStep moves through fadeIn, game, fadeOut and finished. A full-screen image from
 * UILevelManager is the fade overlay, and each fade start destroys any previous one first.
 */
using UnityEngine;
using UnityEngine.UI;

public class sceneBase : MonoBehaviour {


    public bool m_bFadeIn = true;
    public bool m_bFadeOut = true;
    public float m_fFadeInTime = 1.0f;
    public float m_fFadeOutTime = 1.0f;
    public enum callType
    { 
        login,
        startGame,
        success,
        failed,
        reload
    };

    /// <summary>
    /// Holds failed until GameFinish sets the real target.
    /// </summary>
    protected callType m_callType = callType.failed;
    protected string m_sCallArg = string.Empty;

    /// <summary>
    /// Seconds elapsed in the current fade, reset to 0 whenever a fade begins.
    /// </summary>
    protected float m_fFadeDetiel = 0.0f;
    protected config.gameSceneStep m_sceneStep = config.gameSceneStep.fadeIn;
    protected Image m_fadeImage = null;

    public config.gameSceneStep SceneStep
    {
        get
        {
            return m_sceneStep;
        }
    }

    public bool isFade
    {
        get
        {
            if (m_sceneStep == config.gameSceneStep.fadeIn || m_sceneStep == config.gameSceneStep.fadeOut)
            {
                return true;
            }

            return false;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Resets the time scale, because the fades advance by GameTime.deltaTime and would stall
        // at a scale of 0.
        GameTime.timeScale = 1.0f;
        sceneStart();
        
    }

    // Update is called once per frame
    void Update()
    {
        sceneUpdate();
    }


    void OnGUI()
    {
        sceneGUI();
    }

    void OnDestroy()
    {
        sceneDestory();
    }

    protected virtual void sceneStart()
    {
        UILevelManager.Instance.initLevelPanels();
        startFadeIn();
    }

    protected virtual void startFadeOut()
    {
        // Destroys any existing overlay first, so only one exists at a time.
        if(m_fadeImage != null)
        {
            GameObject.DestroyObject(m_fadeImage.gameObject);
            m_fadeImage = null;
        }

        if(m_bFadeOut)
        {
            m_fadeImage = UILevelManager.Instance.CreateSceneFadeImage();
            m_fadeImage.color = new Color(0, 0, 0, 0);
            m_sceneStep = config.gameSceneStep.fadeOut;
            m_fFadeDetiel = 0;
        }
        else
        {
            // With fading off, the hand-off happens at once, inside this call.
            fadeOutFinished();
        }
    }

    protected virtual void startFadeIn()
    {
        if (m_fadeImage != null)
        {
            GameObject.DestroyObject(m_fadeImage.gameObject);
            m_fadeImage = null;
        }

        if (m_bFadeIn)
        {
            m_fadeImage = UILevelManager.Instance.CreateSceneFadeImage();
            m_fadeImage.color = new Color(0, 0, 0, 1);
            m_sceneStep = config.gameSceneStep.fadeIn;
            m_fFadeDetiel = 0;
        }
        else
        {
            fadeInFinished();
        }
    }

    protected virtual void sceneUpdate()
    {
        if(m_sceneStep == config.gameSceneStep.fadeIn)
        {
            m_fFadeDetiel += GameTime.deltaTime;
            if(m_fFadeDetiel >= m_fFadeInTime)
            {
                // The fade-in overlay is destroyed when it ends; the fade-out path never destroys
                // it here, so it stays at the last alpha it was given.
                GameObject.DestroyObject(m_fadeImage.gameObject);
                m_fadeImage = null;
                fadeInFinished();
            }
            else
            {
                // Alpha falls from 1 to 0; with a fade-in time of 1 and 0.25 s elapsed, the alpha
                // is 0.75.
                m_fadeImage.color = new Color(0, 0, 0, (m_fFadeInTime - m_fFadeDetiel) / m_fFadeInTime);
            }
        }
        else if(m_sceneStep == config.gameSceneStep.fadeOut)
        {
            m_fFadeDetiel += GameTime.deltaTime;
            if(m_fFadeDetiel >= m_fFadeOutTime)
            {
                // fadeOutFinished sets the step to finished, so the hand-off runs only once.
                fadeOutFinished();
            }
            else
            {
                m_fadeImage.color = new Color(0, 0, 0,  m_fFadeDetiel / m_fFadeOutTime);
            }
        }
    }

    protected virtual void sceneDestory()
    { 
        
    }

    protected virtual void sceneGUI()
    { 
        
    }

    protected virtual void fadeInFinished()
    {
        m_sceneStep = config.gameSceneStep.game;
    }

    protected virtual void fadeOutFinished()
    {
        m_sceneStep = config.gameSceneStep.finished;
        if(m_callType == callType.login)
        {
            lgameManager.instance().startLogin();
        }
        else if (m_callType == callType.startGame)
        {
            lgameManager.instance().startGame(m_sCallArg);
        }
        else if(m_callType == callType.success)
        {
            lgameManager.instance().sessionSuccess(m_sCallArg);
        }
        else if(m_callType == callType.failed)
        {
            lgameManager.instance().sessionFailed(m_sCallArg);
        }
        else if(m_callType == callType.reload)
        {
            int nIndex = PlayerDataManager.getIntData("sessionIndex", -1);
            // If no index is saved, nothing is called and the scene stays in finished.
            if (nIndex >= 0)
            {
                lgameManager.instance().reloadGame(PlayerDataManager.getStringData("waitFinishSession", string.Empty), PlayerDataManager.getStringData("sessionName", string.Empty), nIndex);
            }
            
        }
    }

    public void GameFinish(callType type, string arg = "")
    {
        // Restores the time scale so that the fade-out, driven by GameTime, can advance.
        GameTime.timeScale = 1.0f;
        m_callType = type;
        m_sCallArg = arg;
        startFadeOut();
    }

    
}
