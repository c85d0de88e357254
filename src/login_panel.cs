/*
 * Plays a two-stage animated login intro as a step-by-step state machine and then hands control to
 * the login scene's GameFinish. Start reads the saved "sessionIndex" and "sessionName" to decide
 * whether the continue button is shown and what it says. Update advances the current step each
 * frame: it shrinks or regrows clipPanel's width to hide and reveal text, and it slides the moveCh
 * transforms together and then spreads them into a row. startClicked moves the machine out of its
 * three waiting steps, so clicks made during an animation do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class login_panel : MonoBehaviour {
    public Transform clickBtn;
    public RectTransform chPanel;
    public RectTransform clipPanel;
    /// <summary>
    /// Full width of clipPanel captured in Start; the regrow steps grow the panel back up to this
    /// value and clamp at it.
    /// </summary>
    protected float clipPanleWidth;
    public RectTransform[] moveCh;
    public Button m_continurBtn;
    public GameObject inputField;
    public Text nameInput;
    public Text[] noteString;
    
    /// <summary>
    /// The steps run in this order: step_none, step_delch1, step_movech, step_show_wellcome,
    /// setp_wait_start, step_delch2, step_show_login, step_wait_inputName.
    /// </summary>
    protected enum STEP
    {
        step_none,
        step_delch1,
        step_movech,
        step_show_wellcome,
        setp_wait_start,
        step_delch2,
        step_show_login,
        step_wait_inputName,
    }
    /// <summary>
    /// Starts at step_none, the enum's zero value, so the first startClicked begins the first
    /// shrink.
    /// </summary>
    protected STEP step;
    /// <summary>
    /// Units per second for both shrinking and regrowing; at 400 with a 0.02 s frame the width
    /// changes by 8.
    /// </summary>
    public float clipSpeed = 400.0f;
    private int lastIndex = -1;
    private string lastName = string.Empty;

	// Use this for initialization
	void Start () {
        // Must be read before any step resizes the panel, or the regrow target would be too small.
        clipPanleWidth = clipPanel.rect.width;
        inputField.SetActive(false);
        // A stored value of -1, or no stored value, means there is no progress to continue.
        int nIndex = PlayerDataManager.getIntData("sessionIndex", -1);

        if(nIndex >= 0)
        {
            m_continurBtn.gameObject.SetActive(true);
            
            string str_session = PlayerDataManager.getStringData("sessionName", string.Empty);
            // Label uses the saved name when it is non-empty, otherwise the bare number.
            if(str_session.Length > 0)
            {
                m_continurBtn.transform.Find("Text").GetComponent<Text>().text = "继续关卡:" + str_session;
            }
            else
            {
                m_continurBtn.transform.Find("Text").GetComponent<Text>().text = "继续关卡:" + nIndex;
            }
            
        }
        else
        {
            m_continurBtn.gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	    if(step == STEP.step_delch1 || step == STEP.step_delch2)
        {
            // Uses GameTime.deltaTime, so the animation follows GameTime's scale.
            float lefWidth = clipPanel.rect.width - clipSpeed * GameTime.deltaTime;

            // The step changes only once the next width would be negative; a width of exactly 0
            // takes one more frame.
            if(lefWidth < 0)
            {
                lefWidth = 0;
                if (step == STEP.step_delch1)
                {
                    step = STEP.step_movech;
                    noteString[0].text = "欢迎";
                    noteString[1].text = "使用";
                    noteString[2].text = string.Empty;
                    noteString[3].text = "系统";

                    // Moves the clip area onto chPanel, so the later regrow reveals text in that
                    // place.
                    clipPanel.anchoredPosition = chPanel.anchoredPosition;
                }
                else if(step == STEP.step_delch2)
                {
                    step = STEP.step_show_login;
                    noteString[0].text = string.Empty;
                    // noteString[2] is left unchanged, so it keeps the text set when
                    // setp_wait_start was entered.
                    noteString[1].text = "请输入您的";
                    noteString[3].text = "信息";
                }
            }
            clipPanel.sizeDelta = new Vector2(lefWidth, clipPanel.rect.height); 

        }
        else if(step == STEP.step_movech)
        {
            float moveSpeed = 200f;
            // moveCh[2] stays fixed as the meeting point: [0] falls at twice the speed, [1] falls
            // and [3] rises, and all three snap to [2]'s x. At 200 with 0.02 s, offy is 4, so [0]
            // drops 8, [1] drops 4 and [3] rises 4.
            if(moveCh[0].anchoredPosition.y > moveCh[2].anchoredPosition.y)
            {
                
                float offy = GameTime.deltaTime * moveSpeed;
                // Once [0]'s next double step would pass [2], all three are placed exactly on [2]
                // so that they overlap before they are spread out.
                if (moveCh[0].anchoredPosition.y - offy * 2 < moveCh[2].anchoredPosition.y)
                {
                    moveCh[0].anchoredPosition = new Vector2(moveCh[2].anchoredPosition.x, moveCh[2].anchoredPosition.y);
                    moveCh[1].anchoredPosition = new Vector2(moveCh[2].anchoredPosition.x, moveCh[2].anchoredPosition.y);
                    moveCh[3].anchoredPosition = new Vector2(moveCh[2].anchoredPosition.x, moveCh[2].anchoredPosition.y);
                    step = STEP.step_show_wellcome;
                }
                else
                {
                    moveCh[0].anchoredPosition = new Vector2(moveCh[2].anchoredPosition.x, moveCh[0].anchoredPosition.y - offy * 2);
                    moveCh[1].anchoredPosition = new Vector2(moveCh[2].anchoredPosition.x, moveCh[1].anchoredPosition.y - offy);
                    moveCh[3].anchoredPosition = new Vector2(moveCh[2].anchoredPosition.x, moveCh[3].anchoredPosition.y + offy);
                }
                    
            }
        }
        else if(step == STEP.step_show_wellcome)
        {
            bool bFinished = true;
            for (int i=1; i<4; ++i)
            {
                // Spreads moveCh[1..3] to the right of moveCh[0] at 74-unit spacing (targets +74,
                // +148, +222), moving each at 200 per second and clamping at its target.
                if(moveCh[i].anchoredPosition.x < moveCh[0].anchoredPosition.x + 74 * i)
                {

                    bFinished = false;

                    float offx = moveCh[i].anchoredPosition.x + GameTime.deltaTime * 200.0f;
                    if(offx > moveCh[0].anchoredPosition.x + 74 * i)
                    {
                        offx = moveCh[0].anchoredPosition.x + 74 * i;
                    }

                    moveCh[i].anchoredPosition = new Vector2(offx, moveCh[i].anchoredPosition.y);
                }
            }

            bool bFinishClip = true;
            // The clip panel regrows during the same frames; the step advances only when both the
            // spacing and the regrow are done.
            if(clipPanel.rect.width < clipPanleWidth)
            {
                bFinishClip = false;
                float offx = clipPanel.rect.width + clipSpeed * GameTime.deltaTime;
                if(offx > clipPanleWidth)
                {
                    offx = clipPanleWidth;
                }
                clipPanel.sizeDelta = new Vector2(offx, clipPanel.rect.height);
            }

            if(bFinishClip)
            {
               if(bFinished)
                {
                    step = STEP.setp_wait_start;
                    noteString[2].text = "S   P   T   S";
                    // Hides chPanel and shows clickBtn again, so the second click can start
                    // step_delch2.
                    chPanel.gameObject.SetActive(false);
                    clickBtn.gameObject.SetActive(true);
                }
            }
        }
        else if(step == STEP.step_show_login)
        {
            // The step switches in the same frame that the width is clamped to full size.
            if(clipPanel.rect.width < clipPanleWidth)
            {
                float offx = clipPanel.rect.width + clipSpeed * GameTime.deltaTime;

                if(offx > clipPanleWidth)
                {
                    offx = clipPanleWidth;
                    step = STEP.step_wait_inputName;
                    inputField.SetActive(true);
                    // From here on, clickBtn's visibility is set every frame by the
                    // step_wait_inputName branch.
                    clickBtn.Find("Text").gameObject.GetComponent<Text>().text = "Login";
                }

                clipPanel.sizeDelta = new Vector2(offx, clipPanel.rect.height);
            }
        }
        else if(step == STEP.step_wait_inputName)
        {
            // The button is shown only while the name text is non-empty, so a Login click always
            // comes with some name.
            if(nameInput.text.Length > 0)
            {
                clickBtn.gameObject.SetActive(true);
            }
            else
            {
                clickBtn.gameObject.SetActive(false);
            }
        }
	    
	}

    public void startClicked()
    {
        // Each branch hides clickBtn, so it cannot be pressed again until the next animation
        // finishes and shows it.
        if(step == STEP.step_none)
        {
            
            step = STEP.step_delch1;
            clickBtn.gameObject.SetActive(false);
        }
        else if(step == STEP.setp_wait_start)
        {
            step = STEP.step_delch2;
            clickBtn.gameObject.SetActive(false);
        }
        else if(step == STEP.step_wait_inputName)
        {
            // GameFinish with startGame fades the scene out, after which sceneBase calls
            // lgameManager.startGame.
            lgameManager.instance().LoginGame.GameFinish(sceneBase.callType.startGame);
        }
    }

    public void continueClicked()
    {
        // Reads the saved index again instead of relying on the button's visibility; with nothing
        // saved the click does nothing.
        int nIndex = PlayerDataManager.getIntData("sessionIndex", -1);
        if (nIndex >= 0)
        {
            lgameManager.instance().LoginGame.GameFinish(sceneBase.callType.reload);
        }
    }
}
