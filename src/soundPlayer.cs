/*
 * Wraps one AudioSource to play a named clip a set number of times with optional fade-in and
 * fade-out, timing repeats itself rather than with AudioSource looping. play starts a clip or,
 * when one is playing and a fade-out is set, fades the old one out and queues the new one. Update
 * advances the fade and restarts the clip whenever its length has elapsed. m_nFadeStep is 0 for
 * steady, 1 for fading in and 2 for fading out.
 */
using UnityEngine;

public class soundPlayer : MonoBehaviour {

    private AudioSource m_player;
    private float m_fFadeOut;// 淡出时间
    private float m_fFadeIn;// 淡入时间
	private float m_volume = 1.0f;
    private float m_fFadeDetiel; // 当前时间
    private int m_nFadeStep;
    private bool m_bIsPlaying;
    private string m_name = "";
    /// <summary>
    /// Plays left: negative means forever, otherwise counted down each time the clip length
    /// elapses.
    /// </summary>
    private int m_loops;
    private string m_nextName = "";
    private int m_nextLoop;
    private float m_clipLen;
    private float m_fLoopDetiel;
    private float m_fStartFade; // 开始淡出的时间，针对有确定循环次数的处理

    protected void initData()
    {
        // Fade durations and volume survive this reset; only playback state is cleared.
        Player.Stop();
        m_name = "";
        m_loops = 0;
        m_nextName = "";
        m_nextLoop = 0;
        m_nFadeStep = 0;
        m_fFadeDetiel = 0;
        m_bIsPlaying = false;
        m_fStartFade = 0;
        m_clipLen = 0;
        m_fLoopDetiel = 0;
    }

    void Start () {
	}

    public void setFadeEffect(float fadeIn, float fadeOut)
    {
        m_fFadeIn = fadeIn;
        m_fFadeOut = fadeOut;
    }

	void  Update () {
        if(m_bIsPlaying)
        {
            if(m_nFadeStep == 1)
            {
                //淡入
                m_fFadeDetiel += GameTime.deltaTime;
                if(m_fFadeDetiel > m_fFadeIn)
                {
                    // 淡入结束
                    m_fFadeDetiel = 0;
                    m_nFadeStep = 0;
                    Player.volume = m_volume;
                }
                else
                {
                    // Linear ramp: volume 1, a 2 s fade-in and 0.5 s elapsed give 0.25.
                    Player.volume = m_volume  * m_fFadeDetiel / m_fFadeIn;
                }
            }
            else if(m_nFadeStep == 2)
            {
                //淡出
                m_fFadeDetiel += GameTime.deltaTime;
                if(m_fFadeDetiel > m_fFadeOut)
                {
                    Player.volume = 0;
                    m_nFadeStep = 0;
                    m_bIsPlaying = false;
                    Player.Stop();
                    m_name = "";
                    // A queued clip starts only after the old one has fully faded out and been
                    // cleared.
                    if (m_nextName.Length > 0)
                    {
                        play(m_nextName, m_nextLoop);
                    }
                    return;
                }
                else
                {
                    Player.volume = m_volume * (m_fFadeOut - m_fFadeDetiel) / m_fFadeOut;
                }
            }

            //检测循环
            m_fLoopDetiel += GameTime.deltaTime;
            // The clip restarts when the time summed here reaches the clip length.
            if(m_fLoopDetiel >= m_clipLen)
            {
                m_fLoopDetiel = 0;
                if(m_loops < 0)
                {
                    //一直循环
                    Player.Play();
                }
                else
                {
                    // With loop 3: at the end of play one 2 remain, at the end of play two 1
                    // remains and the fade-out is scheduled, and after play three playback stops.
                    m_loops -= 1;
                    if (m_loops > 0)
                    {
                        Player.Play();
                        if(m_loops == 1 && m_fFadeOut > 0)
                        {
                            m_fStartFade = Player.clip.length - m_fFadeOut; // 只循环最后一遍了，提前淡出
                        }

                    }
                    else if (m_nFadeStep == 2)
                        m_fFadeDetiel = m_fFadeOut; // the clip is over: the fade out ends next frame
                    else
                        m_bIsPlaying = false;
                }
            }

            if(m_nFadeStep == 0)
            {
                //检测淡出时间
                if(m_fStartFade > 0 && m_fLoopDetiel >= m_fStartFade)
                {
                    // Starts the fade-out early so it ends with the final play; a 10 s clip with a
                    // 2 s fade-out starts fading at 8 s.
                    m_nFadeStep = 2;
                    m_fFadeDetiel = 0;
                    m_fStartFade = 0;
                }
            }
        }
	}

	public void stop()
	{
		if(m_bIsPlaying)
		{
			// With a fade-out set, stop only starts fading and cancels any queued clip; Update
			// stops the source later.
			if(m_fFadeOut > 0)
			{
				// A fade already under way keeps its elapsed time instead of starting over.
				if(m_nFadeStep != 2)
					m_fFadeDetiel = 0;
				m_nFadeStep = 2;
                m_fStartFade = 0;
				m_nextName = "";
			}
			else
			{
				Player.Stop();
				m_bIsPlaying = false;
			}
		}
	}

    public void play(string name, int loop = -1)
    {
        //同一首正在播放的歌，不用重播
        if (m_bIsPlaying)
        {
			// Compared against the plays left, so once a finite clip has counted down, the same
			// request restarts it.
			if(m_name == name && loop == m_loops)
				return;

			if (m_fFadeOut > 0)
            {
                if (m_nFadeStep != 2)
                    m_fFadeDetiel = 0;
                m_nFadeStep = 2;
                m_nextName = name;
                m_nextLoop = loop;
                m_fStartFade = 0;
                return;
            }
        }

        // When idle, or when no fade-out is set, the current clip is cut and replaced at once.
        initData();
        // An unknown name leaves the player stopped and idle after the reset above.
        AudioClip ac = lgameDatas.Instance.getAudioClip(name, ".ogg");
        if (ac != null)
        {
            Player.clip = ac;
            m_clipLen = ac.length;
            m_fLoopDetiel = 0;
            Player.Play();

            m_bIsPlaying = true;
            m_name = name;
            m_loops = loop;

            if (m_fFadeIn > 0)
            {
                Player.volume = 0;
                m_fFadeDetiel = 0;
                m_nFadeStep = 1;
            }
            else
            {
                Player.volume = m_volume;
            }

            if (m_loops == 1 && m_fFadeOut > 0)
            {
                m_fStartFade = Player.clip.length - m_fFadeOut; // 只循环最后一遍了，提前淡出
            }
        }
    }

	public void setVolume(float v)
	{
		m_volume = v;
		// During a fade the new volume is applied through the fade formulas instead of at once.
		if(m_nFadeStep == 0)
		{
			Player.volume = v;
		}
	}

	public bool isPlaying()
	{
		return m_bIsPlaying;
	}

    protected AudioSource Player
    {
        get
        {
            if(m_player == null)
            {
                m_player = gameObject.GetComponent<AudioSource>();
                // Looping is forced off because Update handles repetition.
                m_player.loop = false;
            }
            return m_player;
        }
    }
}
