/*
 * Keeps one persistent audio host that owns a background-music player and a fixed pool of effect
 * players, all made from playerPFB in Awake. Static methods route calls to those players and hold
 * the volumes and the on/off switch, so any code can reach them once an instance has woken. Before
 * that, play and stop calls do nothing and volumes are only stored for later.
 */
using UnityEngine;

public class soundManager : MonoBehaviour {

    protected static soundManager _instance;

    public GameObject playerPFB;

	protected static float s_bgVolume = 1.0f;
	protected static float s_effectVolume = 1.0f;
	protected static bool m_enabled = true;
	/// <summary>
	/// Turning music off stops every player, with fade-out where set; turning it on restarts
	/// nothing, and while it is off every play and stop call returns early.
	/// </summary>
	public static bool MusicEnabled {
		get { return m_enabled; }
		set {
			m_enabled = value;
			if(!m_enabled)
			{
				//音乐关闭
				if(s_bgPlayer != null)
					s_bgPlayer.stop();

				if(s_effectPlayer != null)
				{
					for(int i = 0; i< s_effectPlayer.Length;++i)
						s_effectPlayer[i].stop();
				}
			}
		}
	}

	public int playerCount = 8; //同时播多少个音效
    protected static soundPlayer s_bgPlayer;
    protected static soundPlayer[] s_effectPlayer;

    void Awake()
    {
        // The first instance wins; a duplicate, for example from reloading the scene that holds
        // one, destroys itself.
        if(_instance==null)
        {
            _instance = this;
            Transform t = Object.Instantiate(playerPFB).transform;
            t.SetParent(transform);
            t.position = Vector3.zero;
            s_bgPlayer = t.GetComponent<soundPlayer>();
            // Volumes set before Awake are applied here.
            s_bgPlayer.setVolume(s_bgVolume);
            s_bgPlayer.name = "bgPlayer";

            // Pool size comes from the first instance only; with playerCount 8, at most 8 effects
            // play at once.
            s_effectPlayer = new soundPlayer[playerCount];
            for (int i = 0; i < playerCount; ++i)
            {
                t = Object.Instantiate(playerPFB).transform;
                t.SetParent(transform);
                t.position = Vector3.zero;
                s_effectPlayer[i] = t.GetComponent<soundPlayer>();
                s_effectPlayer[i].setVolume(s_effectVolume);
            }
			
			DontDestroyOnLoad(transform.gameObject);
        }
        else
        {
            Object.DestroyObject(gameObject);
        }
    }

    void Start()
    {
    }

    void Update()
    {
	}

	void OnDestroy()
	{
		// Only the owning instance clears the statics, so a destroyed duplicate leaves them
		// intact.
		if(_instance == this)
		{
			s_bgPlayer = null;
			s_effectPlayer = null;
		}
	}

    public static void setBgPlayerFadeEffect(float fadeIn, float fadeOut)
    {
        if(s_bgPlayer != null)
            s_bgPlayer.setFadeEffect(fadeIn, fadeOut);
    }

	public static void stopBgMusic()
	{
		if(!m_enabled) return;
		if(s_bgPlayer != null)
		{
			s_bgPlayer.stop();
		}
	}

    public static void StartBgMusic(string name,int loop=-1)
    {
		if(!m_enabled) return;
		if(s_bgPlayer != null)
        {
            s_bgPlayer.play(name, loop);
        }
    }

    public static void playEffect(string name, int loop = 1)
    {
		if(!m_enabled) return;
		if(s_effectPlayer != null)
        {
            // The first idle player takes the effect; when every player is busy, the effect is
            // dropped.
            for(int i = 0; i < s_effectPlayer.Length; ++i)
            {
                if(!s_effectPlayer[i].isPlaying())
                {
                    s_effectPlayer[i].play(name, loop);
                    break;
                }
            }
        }
    }

	public static void setBgVolume(float v)
	{
		s_bgVolume = v;
		if(s_bgPlayer != null)
		{
			s_bgPlayer.setVolume(v);
		}
	}

	public static void setEffectVolume(float v)
	{
		s_effectVolume = v;
		if(s_effectPlayer != null)
		{
			for(int i = 0; i < s_effectPlayer.Length; ++i)
			{
				s_effectPlayer[i].setVolume(v);
			}
		}
	}
}
