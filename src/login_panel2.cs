/*
 * Runs the front menu, where one content panel at a time is shown and panel changes pass through a
 * black fade overlay. Start builds one chapter button per lgameDatas "big" session, marks each one
 * unlocked or locked against lgameManager's maximum reached index, and starts a blinking action on
 * the start text. Update drives the fade in two phases: darken, swap panels, then lighten. Button
 * handlers either pick the next panel through startShowPanel or write the PlayerDataManager keys
 * that sceneBase's reload branch reads before calling LoginGame.GameFinish.
 */
using UnityEngine;
using UnityEngine.UI;

public class login_panel2 : MonoBehaviour
{
    public RectTransform m_StartPanel;
    public RectTransform m_newInPanel;
    public RectTransform m_finishedInPanel;
    public RectTransform m_normalInPanel;
    public RectTransform m_aboutPanel;

    public RectTransform m_sessionSelectPanel;
    public RectTransform m_restartSessionSurePanel;

    public RectTransform m_FadePanel;
    public Text m_StartBtnText;

    public UIBaseItem m_startBtnTextItem;

    public Image m_FadeImage;
    public float fadeTime;
    /// <summary>
    /// 0 means fading to black, 1 means fading back from black, and a negative value means idle
    /// with no overlay.
    /// </summary>
    private int m_fadeStep;
    private float m_fadeTimes;

    private RectTransform m_NextPanel;

    /// <summary>
    /// Written by selecteSession and read by surePanelOk; it stays -1 if no chapter was chosen.
    /// </summary>
    private int reloadSessionIndex = -1;
    /// <summary>
    /// The 1-based number of the last chapter that passed the unlock test in Start; it is shown in
    /// the confirmation text.
    /// </summary>
    private int lastOpenedSessionIndex = 1;
    public Text m_sureNote;

    public GameObject m_sessionBtnPFB;

    private void Awake()
    {
        // Awake runs before Start, so every panel is already hidden before the opening fade shows
        // the start panel.
        hideAllPanel();
    }

    private void hideAllPanel()
    {
        m_StartPanel.gameObject.SetActive(false);
        m_newInPanel.gameObject.SetActive(false);
        m_finishedInPanel.gameObject.SetActive(false);
        m_normalInPanel.gameObject.SetActive(false);

        m_aboutPanel.gameObject.SetActive(false);

        m_sessionSelectPanel.gameObject.SetActive(false);
        m_restartSessionSurePanel.gameObject.SetActive(false);
    }

	// Use this for initialization
	private void Start () 
    {
        int nMaxSession = lgameManager.instance().m_gameMaxIndex;
        // A value of -1 skips building the chapter buttons entirely.
        if (nMaxSession != -1)
        {
            int bigCount = lgameDatas.Instance.sessionBigCount;

            for (int i = 0; i < bigCount; i++)   
            {
                GameObject btnObj = GameObject.Instantiate(m_sessionBtnPFB);

                RectTransform btnTransform = btnObj.GetComponent<RectTransform>();

                btnTransform.SetParent(m_sessionSelectPanel.transform);

                // Spreads the buttons evenly down 1016 units below a 100-unit offset, using
                // integer division; with 3 chapters, 1016/4 is 254, so y is -354, -608 and -862.
                btnTransform.anchoredPosition = new Vector2(0, -100 - (1016 / (bigCount + 1)) * (i + 1));
                btnTransform.localScale = new Vector3(1, 1, 1);

                int startSessionIndex = lgameDatas.Instance.sessionBigIndex(i);

                // A chapter is unlocked once the maximum reached index is at least its first
                // session index; after the loop, lastOpenedSessionIndex holds the highest i+1 that
                // passed.
                if(nMaxSession >= startSessionIndex)
                {
                    lastOpenedSessionIndex = i + 1;
                }

                // Passes the 1-based chapter number, the chapter's first session index and the
                // unlock flag; m_parentPanel lets the button call back into selecteSession.
                btnTransform.GetComponent<sessionBtn>().setIndex( i + 1, startSessionIndex, (nMaxSession >= startSessionIndex));
                btnTransform.GetComponent<sessionBtn>().m_parentPanel = this;
            }
            
        }

        // Opens in phase 1 with a fully black overlay, so the scene fades in from black onto
        // m_StartPanel.
        m_fadeStep = 1;
        m_fadeTimes = 0.0f;
        m_StartPanel.gameObject.SetActive(true);
        m_FadePanel.gameObject.SetActive(true);
        m_NextPanel = m_StartPanel;
        m_FadeImage.color = new Color(0, 0, 0, 1);
        // Queues a fade to alpha 0 and then back to 1, 0.5 each, with repeat set to -1; Update
        // copies the item's m_alpha onto the text color while the start panel is active.
        AcQueue q = new AcQueue();
        q.addAction(new AcFadeTo(0.5f, 0));
        q.addAction(new AcFadeTo(0.5f, 1));
        q.setRepeat(-1);
        m_StartBtnText.GetComponent<UIBaseItem>().runAction(q);
        m_startBtnTextItem = m_StartBtnText.GetComponent<UIBaseItem>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(m_StartPanel.gameObject.activeSelf)
        {
            m_StartBtnText.color = new Color(m_StartBtnText.color.r, m_StartBtnText.color.g, m_StartBtnText.color.b, m_startBtnTextItem.m_alpha);
        }

        if(m_fadeStep < 0)
        {
            return;
        }

        // Alpha is m_fadeTimes / fadeTime; with fadeTime 0.5, at 0.25 s it is 0.5. When phase 0
        // expires the panels are swapped under a fully black overlay, and phase 1 then lightens it
        // the same way.
        switch(m_fadeStep)
        {
            case 0:             
                m_fadeTimes += Time.deltaTime;
                if(m_fadeTimes > fadeTime)
                {
                    m_fadeTimes = 0.0f;
                    m_fadeStep = 1;
                    hideAllPanel();
                    if(m_NextPanel != null)
                    {
                        m_NextPanel.gameObject.SetActive(true);
                    }
                    m_FadeImage.color = new Color(0, 0, 0, 1);
                }
                else
                {
                    m_FadeImage.color = new Color(0, 0, 0, m_fadeTimes / fadeTime);
                }
                break;
            case 1:
                m_fadeTimes += Time.deltaTime;
                if (m_fadeTimes > fadeTime)
                {
                    m_fadeTimes = 0.0f;
                    m_fadeStep = -1;
                    // Hides the panels and shows m_NextPanel again, so the panel chosen in phase 0
                    // is the one left visible when the overlay is turned off.
                    hideAllPanel();
                    if(m_NextPanel != null)
                    {
                        m_FadeImage.color = new Color(0, 0, 0, 1);
                        m_NextPanel.gameObject.SetActive(true);
                    }
                    m_FadeImage.color = new Color(0, 0, 0, 1);
                    m_FadePanel.gameObject.SetActive(false);
                }
                else
                {
                    m_FadeImage.color = new Color(0, 0, 0, 1.0f - (m_fadeTimes / fadeTime));
                }
                break;
        }
	}

    /// <summary>
    /// Restarts the fade from transparent with a new target; calling it during a fade replaces the
    /// earlier target.
    /// </summary>
    private void startShowPanel(RectTransform panel)
    {
        m_fadeTimes = 0.0f;
        m_fadeStep = 0;
        m_NextPanel = panel;
        m_FadeImage.color = new Color(0, 0, 0, 0);
        m_FadePanel.gameObject.SetActive(true);
    }

    public void touchToStartClicked()
    {
        int finishedScene = lgameManager.instance().m_gameFinished;
        int continueScene = lgameManager.instance().m_gameContinueIndex;
        // With no finished and no continue index, the new-player panel is chosen; with only a
        // finished index, the finished panel; and with any continue index, the normal panel.
        if (finishedScene == -1 && continueScene == -1)
        {
            startShowPanel(m_newInPanel);
        }
        else if (continueScene == -1)
        {
            startShowPanel(m_finishedInPanel);
        }
        else
        {
            startShowPanel(m_normalInPanel);
        }
    }

    public void aboutBtnClicked()
    {
        startShowPanel(m_aboutPanel);
    }

    public void newBtnClicked()
    {
        lgameManager.instance().LoginGame.GameFinish(sceneBase.callType.startGame);
    }

    public void continueBtn()
    {
        int nIndex = lgameManager.instance().m_gameContinueIndex;
        if (nIndex >= 0)
        {
            // Clears the saved names and stores the index, so the reload branch in
            // sceneBase.fadeOutFinished finds sessionIndex >= 0 and calls reloadGame with empty
            // strings.
            PlayerDataManager.setData("waitFinishSession", string.Empty);
            PlayerDataManager.setData("sessionName", string.Empty);
            PlayerDataManager.setData("sessionIndex", nIndex);
            lgameManager.instance().LoginGame.GameFinish(sceneBase.callType.reload);
        }
    }

    public void selectSessionBtn()
    {
        startShowPanel(m_sessionSelectPanel);
    }

    /// <summary>
    /// sessionIndex is the chapter number used only in the message, and index is the chapter's
    /// first session index that is stored for the reload.
    /// </summary>
    public void selecteSession(int sessionIndex, int index)
    {
       
        startShowPanel(m_restartSessionSurePanel);
        reloadSessionIndex = index;

        string note = "检测到您当前已有一个第"+ lastOpenedSessionIndex.ToString() + "章的进度，是否重新从第";
        note += sessionIndex.ToString();
        note += "章开始？";

        m_sureNote.text = note;
    }

    public void surePanelOk()
    {
        PlayerDataManager.setData("waitFinishSession", string.Empty);
        PlayerDataManager.setData("sessionName", string.Empty);
        PlayerDataManager.setData("sessionIndex", reloadSessionIndex);
        lgameManager.instance().LoginGame.GameFinish(sceneBase.callType.reload);
    }

    public void surePanelCancel()
    {
        // Cancel fades back to the chapter selection panel.
        selectSessionBtn();
    }
}
