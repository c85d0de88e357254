/*
 * Holds the text and prompt flags that update_logic sets, and draws them with Unity's
 * immediate-mode GUI on every OnGUI call. Each failure handler in the logic sets one flag plus the
 * shared error text. While a flag is set, its prompt offers exit. Every prompt except the bundled
 * version load failure also offers a retry that restarts that stage with a fresh retry counter and
 * clears the flag.
 */
using UnityEngine;

public class update_scene : MonoBehaviour {
	private update_logic m_logic;

	private bool m_askReDlServerMap;
	private bool m_askReDlServerList;
	private bool m_askReDlApkversion;
	private bool m_askReDlAppversion;
	private bool m_askReDlResversion;
	/// <summary>
	/// Its prompt offers only an exit button.
	/// </summary>
	private bool m_loadResVersionFailed;
	
	private bool m_askReDlApk;
	private bool m_askReDlPack;
	
	string m_doingString = "doing something";
	string m_note = "this is note";
	string m_appversion = "0";
	string m_resVersion = "0";
	
	/// <summary>
	/// Error text shared by every prompt; the most recent ask call overwrites it.
	/// </summary>
	string m_redlservererror = string.Empty;
	
	void Awake () {
		m_logic = gameObject.GetComponent<update_logic>();
	}
	
	// Use this for initialization
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
	}
	
	public void setDoing(string s) {
		m_doingString = s;
	}
	
	public void setNote(string s){
		m_note = s;
	}
	
	public void setAppVersion(string v) {
		m_appversion = v;
	}
	
	public void setResVersion(int v) {
		m_resVersion = v.ToString();
	}
	
	public void askReDLServerMap(string error = "") {
		m_askReDlServerMap = true;
		m_redlservererror = error;
	}
	
	public void askReDLServerList(string error = "") {
		m_askReDlServerList = true;
		m_redlservererror = error;
	}
	
	public void askReDLApkversion(string error = "") {
		m_askReDlApkversion = true;
		m_redlservererror = error;
	}
	
	public void askReDLAppversion(string error = "") {
		m_askReDlAppversion = true;
		m_redlservererror = error;
	}
	
	public void askReDLApk(string error = "") {
		m_askReDlApk = true;
		m_redlservererror = error;
	}
	
	public void askReDLPack(string error = "") {
		m_askReDlPack = true;
		m_redlservererror = error;
	}
	
	public void askReDLResVersion(string error = "") {
		m_askReDlResversion = true;
		m_redlservererror = error;
	}

	public void loadResVersionFailed(string error = ""){
		m_loadResVersionFailed = true;
		m_redlservererror = error;
	}
	
	void OnGUI () {
		// Stage and note labels sit around mid-screen; the version line sits near the bottom.
		GUI.Label(new Rect(0,Screen.height/2-50,Screen.width,50),m_doingString);
		GUI.Label(new Rect(0,Screen.height/2,Screen.width,50),m_note);
		
		GUI.Label(new Rect(0,Screen.height - 100 ,Screen.width,30),"app:"  + m_appversion + "\tres:" + m_resVersion);
		
		// Drawn every frame, whatever state the update is in.
		if(GUI.Button(new Rect(0, 100,100,50),"start")){
			lgameManager.instance().startLogin();
		}
		// All prompts share the same rectangles, so several set flags draw on top of each other.
		if(m_askReDlServerMap) {
			GUI.Label(new Rect(0,Screen.height-60,Screen.width,60),"servermap dl failed:" + m_redlservererror);
			if( GUI.Button(new Rect(Screen.width-200,Screen.height-30,80,30),"retry")){
				// newStart true resets the logic's shared retry counter; the flag clears only on a
				// click, so the prompt stays until then.
				m_logic.dlServerMap(true);
				m_askReDlServerMap = false;
			}
			
			if(GUI.Button (new Rect(Screen.width-100,Screen.height-30,80,30),"exit")) {
				Application.Quit();
			}
		}
		
		if(m_askReDlServerList) {
			GUI.Label(new Rect(0,Screen.height-60,Screen.width,60),"server list dl failed:" + m_redlservererror);
			if( GUI.Button(new Rect(Screen.width-200,Screen.height-30,80,30),"retry")){
				m_logic.dlServerList(true);
				m_askReDlServerList = false;
			}
			
			if(GUI.Button (new Rect(Screen.width-100,Screen.height-30,80,30),"exit")) {
				Application.Quit();
			}
		}
		
		if(m_askReDlApkversion) {
			GUI.Label(new Rect(0,Screen.height-60,Screen.width,60),"apk version dl failed:" + m_redlservererror);
			if( GUI.Button(new Rect(Screen.width-200,Screen.height-30,80,30),"retry")){
				m_logic.dlApkVersion(true);
				m_askReDlApkversion = false;
			}
			
			if(GUI.Button (new Rect(Screen.width-100,Screen.height-30,80,30),"exit")) {
				Application.Quit();
			}
		}
		
		if(m_askReDlAppversion) {
			GUI.Label(new Rect(0,Screen.height-60,Screen.width,60),"app version dl failed:" + m_redlservererror);
			if( GUI.Button(new Rect(Screen.width-200,Screen.height-30,80,30),"retry")){
				m_logic.dlIpaVersion(true);
				m_askReDlAppversion = false;
			}
			
			if(GUI.Button (new Rect(Screen.width-100,Screen.height-30,80,30),"exit")) {
				Application.Quit();
			}
		}
		
		if(m_askReDlApk) {
			GUI.Label(new Rect(0,Screen.height-60,Screen.width,60),"apk dl failed:" + m_redlservererror);
			if( GUI.Button(new Rect(Screen.width-200,Screen.height-30,80,30),"retry")){
				// Retrying reuses m_versionApkInfo from the last parsed version list.
				m_logic.dlApk(true);
				m_askReDlApk = false;
			}
			
			if(GUI.Button (new Rect(Screen.width-100,Screen.height-30,80,30),"exit")) {
				Application.Quit();
			}
		}
		
		if(m_askReDlPack) {
			GUI.Label(new Rect(0,Screen.height-60,Screen.width,60),"pack dl failed:" + m_redlservererror);
			if( GUI.Button(new Rect(Screen.width-200,Screen.height-30,80,30),"retry")){
				// This prompt is also raised when extraction fails, and retry then downloads the
				// same m_versionDlInfo entry again.
				m_logic.dlPack(true);
				m_askReDlPack = false;
			}
			
			if(GUI.Button (new Rect(Screen.width-100,Screen.height-30,80,30),"exit")) {
				Application.Quit();
			}
		}
		
		if(m_askReDlResversion) {
			GUI.Label(new Rect(0,Screen.height-60,Screen.width,60),"resversion dl failed:" + m_redlservererror);
			if( GUI.Button(new Rect(Screen.width-200,Screen.height-30,80,30),"retry")){
				m_logic.dlResVersion(true);
				m_askReDlResversion = false;
			}
			
			if(GUI.Button (new Rect(Screen.width-100,Screen.height-30,80,30),"exit")) {
				Application.Quit();
			}
		}

		// Loading the bundled version happens only in update_init, so this prompt has nothing to
		// retry.
		if(m_loadResVersionFailed) {
			GUI.Label(new Rect(0,Screen.height-60,Screen.width,60),"load res version failed:" + m_redlservererror);
			if(GUI.Button (new Rect(Screen.width-100,Screen.height-30,80,30),"exit")) {
				Application.Quit();
			}
		}
	}
}
