/*
 * Persistent singleton that loads the game's text configuration when the first instance awakes and
 * then serves it to the rest of the game. Awake reads the session name list from indexData, then
 * the storyConfig and gameConfig resources as colon-separated key/value lines, and copies several
 * gameConfig entries into static tuning fields and the session start table. Later lookups by key,
 * by session index or by resource name read those dictionaries and arrays, or load resources
 * through paths built by ResourceManager. initGameBg spawns either a background image or a
 * background effect from the assigned prefabs.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;
using System.Globalization;

public class lgameDatas : MonoBehaviour {
	
	protected static lgameDatas _instance;
	/// <summary>
	/// Text listing session names, one per line; blank lines are skipped.
	/// </summary>
	public TextAsset indexData;
	public TextAsset debugDatas;
	public GameObject StringObjectPFB;
	public GameObject ImageObjectPFB;
    public GameObject gameBgImagePFB;
    public GameObject gameBgEffectPFB;
    public GameObject messagePanelPFB;
    [HideInInspector]
    public Boolean debugFlag = false;
    [HideInInspector]
    public int shortcupCount = 0;

	protected Dictionary<string,string>	m_storyConfig = null;
	protected Dictionary<string,string>	m_gameConfig = null;

	
	protected int 		m_sessionCount = 0;
	public int SessionCount{
		get{
			return m_sessionCount;
		}
	}
    /// <summary>
    /// Zero-based session indices read from the gameConfig key sessionIndex; {1} when that key is
    /// absent or empty.
    /// </summary>
    protected int[] sessionStartIndex;
    public int sessionBigCount
    {
        get {
            if (sessionStartIndex != null)
            {
                return sessionStartIndex.Length;
            }
            return 0;
        }
    }
    /// <summary>
    /// Returns the start index at position i, or -1 when i is at or past the table length.
    /// </summary>
    public int sessionBigIndex(int i)
    {
        if (i >= sessionBigCount)
        {
            return -1;
        }
        return sessionStartIndex[i];
    }
	/// <summary>
	/// Compacted list of non-empty index lines; only the first m_sessionCount slots are filled and
	/// the rest stay null.
	/// </summary>
	protected string[]	sessionNames;
	public static lgameDatas	Instance{
		get{
			return _instance;
		}
	}
	// Use this for initialization
	void Awake()
	{
		// The first instance loads all configuration and survives scene loads, and any later copy
		// destroys its own GameObject; the config loaders go through ResourceManager.Instance, so
		// that instance must already exist here.
		if ( _instance == null ) 
		{
			_instance = this;
			loadGameIndexConfig();
            loadStoryConfig();
            loadGameConfig();
			GameObject.DontDestroyOnLoad( gameObject );
		}
		else
		{
			Destroy( gameObject );
		}
	}

	void loadGameIndexConfig(){
		// Trace: "a\n\n b\r\n" trims to the lines "a", "" and " b", so sessionNames becomes
		// ["a","b",null] and m_sessionCount 2.
		string s = indexData.text.Trim();
		if( s.Length > 0 ){
            string[] line = s.Split('\n');
            
			char[] trimChar = {'\r','\n',' '};

            sessionNames = new string[line.Length];

            m_sessionCount = 0;
			for( int i = 0; i < line.Length; ++i){
				line[i] = line[i].Trim(trimChar);
				if(line[i].Length > 0){
                    sessionNames[m_sessionCount ++] = line[i];
				}
			}
		}
        Debug.Log("total session:" + m_sessionCount);
	}

	// Use this for initialization
	void Start () {
    
	}

	protected void loadStoryConfig(){
		// When the resource is missing the dictionary stays null and getStoryConfig returns empty
		// strings.
		string s = getSessionData("storyConfig", ".txt");
		if( s != null ){
			m_storyConfig = new Dictionary<string,string>();
			s = s.Trim();
            string[] line = s.Split('\n');
			int c = line.Length;
			for( int i = 0; i < c; ++i){
				if(line[i].Length > 0){
					// Only the text between the first and second colon becomes the value, so
					// "title:a:b" stores "a"; a line without a colon is dropped, and the first
					// occurrence of a key wins.
					string[] keyData = line[i].Trim().Split(':');
					if(keyData.Length > 1 && !m_storyConfig.ContainsKey(keyData[0])){
						m_storyConfig.Add(keyData[0],keyData[1]);
					}
				}
			}
		}
	}

	protected void loadGameConfig(){
		string s = getSessionData("gameConfig", ".txt");
		if( s != null ){
			m_gameConfig = new Dictionary<string,string>();
			s = s.Trim();
            string[] line = s.Split('\n');
			int c = line.Length;
			for( int i = 0; i < c; ++i){
				if(line[i].Length > 0){
					string[] keyData = line[i].Trim().Split(':');
					if(keyData.Length > 1 && !m_gameConfig.ContainsKey(keyData[0])){
						m_gameConfig.Add(keyData[0],keyData[1]);
					}
				}
			}
		}

        // getGameConfig returns an empty string for absent keys, so each tuning value keeps its
        // current static value unless its key is present.
        string temp = getGameConfig("inerJumpDelay");
        if (temp.Length > 0)
        {
            // Read with a dot for the decimal point whatever the device culture; malformed text throws.
            lGameObject.m_inerJumpDelay = float.Parse(temp, CultureInfo.InvariantCulture);
        }

        temp = getGameConfig("inerRotationMaxDelay");
        if (temp.Length > 0)
        {
            lGameObject.m_inerRotateDelay = float.Parse(temp, CultureInfo.InvariantCulture);
        }

        temp = getGameConfig("inerScaleMaxDelay");
        if (temp.Length > 0)
        {
            lGameObject.m_inerScaleDelay = float.Parse(temp, CultureInfo.InvariantCulture);
        }

        temp = getGameConfig("inerAlphaMaxDelay");
        if (temp.Length > 0)
        {
            lGameObject.m_inerAlphaDelay = float.Parse(temp, CultureInfo.InvariantCulture);
        }

		temp = getGameConfig("windebugmodle");
		// "1" turns debugging on, any other non-empty value turns it off, and an absent key leaves
		// the field unchanged.
		if(temp.Length > 0 ){
			if(temp.Equals("1")){
				debugFlag = true;
			}else{
				debugFlag = false;
			}
		}



        temp = getGameConfig("sessionIndex");
        if (temp.Length > 0)
        {
            string[] stemp = temp.Split(',');
            int c = stemp.Length;
            if (c > 0)
            {
                sessionStartIndex = new int[c];
                for (int i = 0; i < c; ++i)
                {
                    // Entries are written one-based and stored zero-based: "1,6,11" becomes
                    // {0,5,10}; int.Parse throws on a non-number.
                    sessionStartIndex[i] = (int.Parse(stemp[i])-1);
                }
            }
            else
            {
                sessionStartIndex = new int[] { 1 };
            }
        }
        else
        {
            sessionStartIndex = new int[]{1};
        }
	}

	
	public bool haveStoryConfig(string key)
	{
		// Null or empty keys, or a missing storyConfig resource, give false instead of an
		// exception.
		if( m_storyConfig == null || key == null || key.Length == 0)
			return false;
		return m_storyConfig.ContainsKey(key);
	}
	
	public string getStoryConfig(string key )
	{
		if( m_storyConfig == null || key == null || key.Length == 0)
			return string.Empty;
		if( m_storyConfig.ContainsKey(key) )
			return m_storyConfig[key];
		return string.Empty;
    }
    public bool haveGameConfig(string key)
    {
        if (m_gameConfig == null || key == null || key.Length == 0)
            return false;
        return m_gameConfig.ContainsKey(key);
    }
    public string getGameConfig(string key)
    {
        if (m_gameConfig == null || key == null || key.Length == 0)
            return string.Empty;
        if (m_gameConfig.ContainsKey(key))
            return m_gameConfig[key];

        return string.Empty;
    }
	
    /// <summary>
    /// Resolves the name stored at index and loads that resource; an index at or past the session
    /// count returns null.
    /// </summary>
    public string getSessionData(int index )
    {
        if (index < m_sessionCount)
        {
            return getSessionData(sessionNames[index]);
        }
        return null;
    }


    public AudioClip getAudioClip(string fileName, string ext = ".ogg")
    {
        // The clip comes from the sound path built by ResourceManager; null when nothing loads
        // there or the asset is not an AudioClip.
        object f = Resources.Load(ResourceManager.Instance.getSoundPath(fileName));
        if (f != null)
        {
            return f as AudioClip;
        }
        return null;
    }

    public string getSessionData(string fileName,string ext = ".json" )
    {
        // Null when no TextAsset exists at the data path, which the config loaders check for.
        TextAsset tmp = Resources.Load(ResourceManager.Instance.getDataPath(fileName)) as TextAsset;
        if( tmp != null )
        {
            return tmp.text;
        }
        return null;
    }


    /// <summary>
    /// Same index bound as getSessionData(int), but yields an empty string instead of null.
    /// </summary>
    public string getSessionName(int index)
    {
        if (index < m_sessionCount)
        {
            return sessionNames[index];
        }
        return string.Empty;
    }

    public Sprite getGameIconSprite( string name)
    {
        if (name == null || name.Length == 0)
            return null;
        return Resources.Load(ResourceManager.Instance.getIconPath(name), typeof(Sprite)) as Sprite;
    }

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// A non-empty name spawns the image prefab at z 50 with that icon sprite fitted to screen
    /// height; an empty name spawns the effect prefab at z -200 instead, and nothing spawns when
    /// the matching prefab is unassigned.
    /// </summary>
    public void initGameBg(string bgImage = "")
    {
        if (bgImage.Length > 0)
        {
            if (gameBgImagePFB != null)
            {
                Transform t = GameObject.Instantiate(gameBgImagePFB).transform;
                t.position = new Vector3(0, 0, 50);
                t.localScale = new Vector3(1, 1, 1);
                t.GetComponent<SpriteRenderer>().sprite = getGameIconSprite(bgImage);
                
                t.GetComponent<sprite3dFillScreen>().type = sprite3dFillScreen.scaleType.HEIGHT;
            }
        }
        else if (gameBgEffectPFB != null)
        {
            Transform t = GameObject.Instantiate(gameBgEffectPFB).transform;
                t.position = new Vector3(0, 0, -200);      
        }
    }
}
