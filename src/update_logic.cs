/*
 * Runs a per-frame state machine for startup updating. It loads the bundled resource version,
 * downloads a server map to pick a server list, and stores that list's URL templates in runtime
 * config. It can then check for a new app package, fetch the resource version list, and download
 * and extract packs until the local version catches up. Each dl* method starts one download on the
 * shared httpDownLoad and sets m_step, and Update polls the matching check method every frame.
 * Progress and failures go to the sibling update_scene, whose retry buttons call the public dl*
 * methods.
 */
using UnityEngine;
using LitJson;

//version服务器返回的信息里，packages是递增版本（全量更新下返回每个版本的增量）

public class update_logic : MonoBehaviour
{
	//更新状态
	enum update_step {
		/// <summary>
		/// Update has no case for none, finish, ask_retry_server or ask_res_dl, so these states
		/// leave the machine idle until a public dl* method is called.
		/// </summary>
		none,

		init,
		
		//第一次进来的时候，将需要的服务器地址缓冲到本地，服务器IP地址表
		dl_server_map,
		
		//服务器地址表，这里只存放了URL，另外单独检查连接稳定性。
		dl_server_list,

		//再从服务器获取当前版本的信息（资源包,版本补丁），比较，如果需要更新，则开始下载
		dl_res_version,
		
		//开始下载整包或者动态增量包
		dl_rec_pack,

		//判断当前程序版本，进行版本检测，强制更新
		dl_apk_version,

		//是否重新下载整包。

		dl_app_version,

		dl_apk,
		
		//当下载完成后进行解压 ， 然后从新加载LoadLocalResVersion
		uzip_res_pack,

		//如果有错误，则弹出重新下载的窗口
		ask_retry_server,

		//有新版本，是否下载
		ask_res_dl,

		//保证仅仅执行一次 重要步骤完成
		finish,
	}

	/// <summary>
	/// Found in Awake, which Unity runs before Start and Update, so the scene is ready when the
	/// first step reports progress.
	/// </summary>
	private update_scene m_scene;
	/// <summary>
	/// Single downloader shared by every stage; each check method reads its finished, success,
	/// error and process values.
	/// </summary>
	private httpDownLoad m_httpdownload = new httpDownLoad();
	/// <summary>
	/// Retry counter shared by all stages: a call with newStart true resets it to 0 and each retry
	/// raises it. A stage gives up once it passes 5, which is after the first try plus five
	/// retries.
	/// </summary>
	private int m_serverDlTimes;

	private string serverMapUrl = string.Empty;
	private string localServerMap = string.Empty;

	private string serverListUrl = string.Empty;
	private string localServerList = string.Empty;
	private string localResVersionList = string.Empty;
	private string localApkVersionList = string.Empty;
	private string localAppVersionList = string.Empty;
	private string localApk = string.Empty;
	private string localPack = string.Empty;

	/// <summary>
	/// Platform folder used in the patch and resource URLs; Start sets it to ios, android, or etc
	/// in the Windows editor.
	/// </summary>
	private string resExt = "android";
	private string resVersionFile = "version.ini";
	private string packResVersionFile = "version2.ini";
	/// <summary>
	/// Stays true only in the Windows editor, where dlResVersion swaps the patch template for a
	/// fixed test request.
	/// </summary>
	private bool win32test = true;
	
	private update_step m_step;
	
	/// <summary>
	/// App package entry chosen from the apk version list; its name field builds both the download
	/// URL and the local file name.
	/// </summary>
	private JsonData m_versionApkInfo;
	private JsonData m_versionPacksInfo;
	private JsonData m_versionPatchesInfo;
	/// <summary>
	/// The packs or patch entry picked by checkResUpdate; dlPack reads its name field, so it must
	/// be set before dlPack runs, including on a retry.
	/// </summary>
	private JsonData m_versionDlInfo;

	void Awake() {
		m_scene = gameObject.GetComponent<update_scene>();
	}
	
	// Use this for initialization
	void Start ()
	{
		// Starting in init makes the first Update call update_init.
		m_step = update_step.init;
		if(Application.platform != RuntimePlatform.WindowsEditor){
			win32test = false;
			if(Application.platform == RuntimePlatform.IPhonePlayer)
				resExt = "ios";
			else
				resExt = "android";
		}
		else
			resExt = "etc";
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only one stage is active at a time, so each frame polls just the download that the last
		// dl* call started.
		switch(m_step){
		case update_step.init:
			update_init();
			break;		
		case update_step.dl_server_map: 
			checkDlServerMap();
			break;
		case update_step.dl_server_list:
			checkDlServerList();
			break;
		case update_step.dl_apk_version:
			dlApkVersionCheck();
			break;
		case update_step.dl_app_version:
			dlIpaVersionCheck();
			break;
		case update_step.dl_res_version:
			checkDLResversion();
			break;
		case update_step.dl_rec_pack:
			checkDlPack();
			break;
		case update_step.dl_apk:
			dlApkCheck();
			break;
		// Extraction runs synchronously inside this frame's Update call.
		case update_step.uzip_res_pack:
			uzipPackCheck();
			break;	
		}
	}

	void update_init() {
		// Without a readable bundled version nothing else starts; the failure handler parks the
		// machine in none and shows a prompt with only an exit button.
		if(!loadLocalResVersion())
			return;
		
		// Shown as channel and app version joined by an underscore.
		m_scene.setAppVersion(unityGameConfig.instance.Channel+"_"+unityGameConfig.instance.AppVersion);
		m_scene.setResVersion(unityGameConfig.instance.ResVersion);
		
		serverMapUrl = unityGameConfig.instance.BaseUrl + "serverlist/_servermap.json";
		// All local copies of downloaded lists live in the writable path and are overwritten as
		// download targets.
		localServerMap = FileUtil.instance.pathCat(FileUtil.instance.writablePath(),"servermap.json");
		localServerList = FileUtil.instance.pathCat(FileUtil.instance.writablePath(),"serverlist.json");
		localResVersionList = FileUtil.instance.pathCat(FileUtil.instance.writablePath(),"resversion.json");
		localApkVersionList = FileUtil.instance.pathCat(FileUtil.instance.writablePath(),"apkversion.json");
		localAppVersionList = FileUtil.instance.pathCat(FileUtil.instance.writablePath(),"appversion.json");
		
		// newStart true resets the shared retry counter for the server map stage.
		dlServerMap(true);
	}
	
	bool loadLocalResVersion () {
		//都得从资源目录里面读取	
		string str = FileUtil.instance.readStreamingAssetsData(resVersionFile);
		JsonData json = litJson.getJson(str);
		if(json == null || !litJson.have(json, "version")){
			Debug.Log("load local resversion failed");
			loadLocalResVersionFailed();
			return false;
		}
		//本地res资源信息
		unityGameConfig.instance.ResVersion = litJson.intValue(json, "version", 0);

		return true;
	}
	
	void loadLocalResVersionFailed(string error = ""){
		m_scene.loadResVersionFailed(error);
		m_step = update_step.none;
	}

	/// <summary>
	/// Retries come from checkDlServerMap and from an empty file in dlServerMapSucc, while the
	/// scene's retry button passes newStart true. Example: a counter of 5 means five retries have
	/// run; the next failure raises it to 6 and shows the retry prompt instead of downloading.
	/// </summary>
	public void dlServerMap(bool newStart = false){
		if(newStart)
			m_serverDlTimes = 0;
		else
			m_serverDlTimes++;
		
		if(m_serverDlTimes > 5)	{
			dlServerMapFailed();
			return;
		}
		m_httpdownload.start(serverMapUrl,localServerMap);				
		
		//UI
		m_scene.setDoing("downloading server map");
		// Shows the downloader's progress right after starting; the check method refreshes it
		// every frame.
		m_scene.setNote(m_httpdownload.process.ToString()+"%");
		m_step = update_step.dl_server_map;
	}

	/// <summary>
	/// A failed download retries automatically through the shared counter rather than prompting at
	/// once.
	/// </summary>
	void checkDlServerMap(){
		if(m_httpdownload.finished){
			if(m_httpdownload.success){
				m_scene.setNote("server map download success");
				dlServerMapSucc();
			}
			else
			{
				m_scene.setNote("server map download failed:" + m_httpdownload.error);
				dlServerMap(false);
			}
		}else
			m_scene.setNote(m_httpdownload.process.ToString()+"%");
	} 

	void dlServerMapSucc(){
		string str = FileUtil.instance.readData(localServerMap);
		
		// An empty file counts as a retry, while unparseable JSON goes straight to the retry
		// prompt.
		if(str.Length == 0){
			//这种情况出现的几率很小
			dlServerMap(false);
			return;
		}
		
		Debug.Log("server map:" + str);

		JsonData json = litJson.getJson(str);
		
		if(json == null){
			Debug.Log("server map is invalied");
			dlServerMapFailed("invalied");
			return;
		}
		
		string channelString = unityGameConfig.instance.Channel;

		// Keys are tried from most to least specific. Example: channel abc with app version 1.2 on
		// a non-iPhone platform tries abc_android_1.2, then abc_android, then abc. Any platform
		// other than iPhone, including the editor, gets the android suffix.
		string platformChannel = channelString;
		platformChannel += Application.platform == RuntimePlatform.IPhonePlayer ? "_ios" : "_android";
		string combileChannel = platformChannel + "_" + unityGameConfig.instance.AppVersion;
		
		string serverId = litJson.stringValue(json,combileChannel,string.Empty);
		if(serverId == string.Empty)
			serverId = litJson.stringValue(json,platformChannel,string.Empty);
		if(serverId == string.Empty)
			serverId = litJson.stringValue(json,channelString,string.Empty);
	
		if(serverId == string.Empty)
		{
			Debug.Log("server map dose not have channel:" + channelString);
			dlServerMapFailed("channel not in");
			return;
		}

		// The matched value names the server list file under serverlist/ on the base URL.
		serverListUrl = unityGameConfig.instance.BaseUrl + "serverlist/" + serverId + ".json"; 
		
		// Starting the list stage resets the counter, so retries used on the map do not count
		// against it.
		dlServerList(true);
	}
	
	/// <summary>
	/// Same retry scheme as dlServerMap, aimed at serverListUrl, which dlServerMapSucc must have
	/// set first.
	/// </summary>
	public void dlServerList(bool newStart = false){
		if(newStart)
			m_serverDlTimes = 0;
		else
			m_serverDlTimes++;
		
		if(m_serverDlTimes > 5)	{
			dlServerListFailed();
			return;
		}
		
		m_httpdownload.start(serverListUrl,localServerList);				
		m_scene.setDoing("downloading server list");
		m_scene.setNote(m_httpdownload.process.ToString()+"%");
		m_step = update_step.dl_server_list;
	}
	
	/// <summary>
	/// In ask_retry_server Update does nothing until the scene's retry button restarts the stage.
	/// </summary>
	void dlServerMapFailed(string error = ""){
		m_step = update_step.ask_retry_server;
		m_scene.askReDLServerMap(error);
	}
	
	void dlServerListFailed(string error = ""){
		m_step = update_step.ask_retry_server;
		m_scene.askReDLServerList(error);
	}

	void checkDlServerList(){
		if(m_httpdownload.finished){
			if(m_httpdownload.success){
				m_scene.setNote("server list download success");
				dlServerListSucc();
			}
			else
			{
				m_scene.setNote("server list download failed:" + m_httpdownload.error);
				dlServerList(false);
			}
		}else
			m_scene.setNote(m_httpdownload.process.ToString()+"%");
	} 

	void dlServerListSucc(){
		string str = FileUtil.instance.readData(localServerList);
		// An empty list file counts as an automatic retry.
		if(str.Length == 0){
			dlServerList(false);
			return;
		}
		
		Debug.Log("server list:\n" + str);
		
		JsonData json = litJson.getJson(str);
		
		if(json == null){
			Debug.Log("server list is invalied");
			dlServerListFailed("invalied");
			return;
		}
		
		// These six keys are required; pvp_ip and pvp_port are optional and default to empty
		// strings.
		if(!litJson.have(json, "patch_url") ||
		   !litJson.have(json, "ver_url") || 
		   !litJson.have(json, "resource_url") ||
		   !litJson.have(json, "charge_url") ||
		   !litJson.have(json, "platform_url") ||
		   !litJson.have(json, "groups")
		   )
		{
			Debug.Log("server list not have all node");
			dlServerListFailed("not fill");
			return;
		}

		// Each URL is stored as a string.Format template. patch_url is filled with channel,
		// resource version and resExt in dlResVersion, and ver_url with channel and app version in
		// dlApkVersion.
		string url = litJson.stringValue(json,"patch_url",string.Empty);
		url += "?cid={0}&ver={1}&t={2}";
		gameRunTimeConfig.instance.setConfig("patch_url", url);
		url = litJson.stringValue(json,"ver_url",string.Empty);
		url += "?cid={0}&ver={1}";
		gameRunTimeConfig.instance.setConfig("ver_url", url);
		url = litJson.stringValue(json,"resource_url",string.Empty);
		// resource_url takes resExt and the pack name in dlPack, while apk_url fixes the android
		// folder and takes app version, channel and package name in dlApk. Example: base R/ gives
		// R/{0}/{1} and R/android/{0}/{1}_{2}.
		string resourceUrl = url + "{0}/{1}";
		gameRunTimeConfig.instance.setConfig("resource_url", resourceUrl);
		url += "android/{0}/{1}_{2}";
		gameRunTimeConfig.instance.setConfig("apk_url", url);
		gameRunTimeConfig.instance.setConfig("charge_url", litJson.stringValue(json,"charge_url",string.Empty));
		gameRunTimeConfig.instance.setConfig("platform_url", litJson.stringValue(json,"platform_url",string.Empty));
		gameRunTimeConfig.instance.setConfig("pvp_ip", litJson.stringValue(json,"pvp_ip",string.Empty));
		gameRunTimeConfig.instance.setConfig("pvp_port", litJson.stringValue(json,"pvp_port",string.Empty));
		
		gameRunTimeConfig.instance.initGameServerGroup(json["groups"]);

		// With unityGameConfig's Update flag false, the version checks are skipped and the flow
		// finishes right after the server list.
		if(unityGameConfig.instance.Update){
			dlApkVersion(true);
			return;
		}

		updateFinish();
	}
	
	public void dlIpaVersion(bool newStart = false) {
		if(newStart)
			m_serverDlTimes = 0;
		else
			m_serverDlTimes++;
		
		if(m_serverDlTimes > 5)	{
			dlIpaVersionFailed();
		}
	}

	void dlIpaVersionCheck(){
		if(m_httpdownload.finished){
			if(m_httpdownload.success){
				m_scene.setNote("app version download success");
				dlIpaversionSucc();
			}
			else
			{
				m_scene.setNote("app version download failed:" + m_httpdownload.error);
				dlIpaVersion(false);
			}
		}else
			m_scene.setNote(m_httpdownload.process.ToString()+"%");
	}

	void dlIpaversionSucc(){
		m_step = update_step.none;
	}

	void dlIpaVersionFailed(){
		m_step = update_step.none;
	}

	/// <summary>
	/// Requests the app version list from the ver_url template that dlServerListSucc stored.
	/// </summary>
	public void dlApkVersion(bool newStart = false){
		if(newStart)
			m_serverDlTimes = 0;
		else
			m_serverDlTimes++;
		
		if(m_serverDlTimes > 5)	{
			dlApkVersionFailed();
			return;
		}
		
		string url = gameRunTimeConfig.instance.getStringConfig("ver_url",string.Empty);
		url = string.Format(url,unityGameConfig.instance.Channel,unityGameConfig.instance.AppVersion);
		
		m_httpdownload.start(url,localApkVersionList);				
		m_scene.setDoing("downloading app version list");
		m_scene.setNote(m_httpdownload.process.ToString()+"%");
		m_step = update_step.dl_apk_version;
	}
	
	/// <summary>
	/// Unlike the server stages, a failed download here goes straight to the retry prompt without
	/// automatic retries.
	/// </summary>
	void dlApkVersionCheck(){
		if(m_httpdownload.finished){
			if(m_httpdownload.success){
				m_scene.setNote("apk version download success");
				dlApkversionSucc();
			}
			else
			{
				m_scene.setNote("apk version download failed:" + m_httpdownload.error);
				dlApkVersionFailed();
			}
		}else
			m_scene.setNote(m_httpdownload.process.ToString()+"%");
	}
	
	void dlApkversionSucc(){
		string str = FileUtil.instance.readData(localApkVersionList);
		if(str.Length == 0){
			Debug.Log("apk version is invalied");
			dlApkVersionFailed("dl apk version empty");
			return;
		}
		
		Debug.Log("apk version:\n" + str);

		JsonData json = litJson.getJson(str);
		
		if(json == null || !litJson.have(json, "files")){
			Debug.Log("apk version is invalied");
			dlApkVersionFailed("apk version:" + str);
			return;
		}
		
		JsonData files = json["files"];
		
		// A non-empty files list means a newer app package exists: only its first entry is
		// downloaded, and resource updating is skipped. An empty list moves on to the resource
		// version check.
		if(files.Count > 0){
			m_versionApkInfo = files[0];
			dlApk(true);
		}
	    else
			dlResVersion(true);
	}
	
	void dlApkVersionFailed(string error = ""){
		m_step = update_step.ask_retry_server;
		m_scene.askReDLApkversion(error);
	}
	
	/// <summary>
	/// Uses m_versionApkInfo from dlApkversionSucc, so the scene's retry works only after a version
	/// list has been parsed.
	/// </summary>
	public void dlApk(bool newStart = false){
		if(newStart)
			m_serverDlTimes = 0;
		else
			m_serverDlTimes++;

		if(m_serverDlTimes > 5)	{
			dlApkFailed();
			return;
		}

		string url = gameRunTimeConfig.instance.getStringConfig("apk_url",string.Empty);
		//apk/version/chanel/name
		url = string.Format(url,unityGameConfig.instance.AppVersion,unityGameConfig.instance.Channel,m_versionApkInfo["name"]);

		// The local name is the channel plus the entry's last path segment. Example: channel abc
		// and name pkg/game.apk save as abc_game.apk.
		localApk = FileUtil.instance.pathCat(FileUtil.instance.writablePath(),string.Format("{0}_{1}",unityGameConfig.instance.Channel,localFileName(m_versionApkInfo["name"].ToString())));

		m_httpdownload.start(url,localApk);
		m_scene.setDoing("downloading apk");
		m_scene.setNote(m_httpdownload.process.ToString()+"%");
		m_step = update_step.dl_apk;
	}
	
	void dlApkCheck() {
		if(m_httpdownload.finished){
			if(m_httpdownload.success){
				m_scene.setNote("apk download success");
				dlApkSucc();
			}
			else
			{
				m_scene.setNote("apk download failed:" + m_httpdownload.error);
				dlApkFailed();
			}
		}else
			m_scene.setNote(m_httpdownload.process.ToString()+"%");
	}
	
	/// <summary>
	/// Parks the machine in none once the package is saved; nothing here continues the flow
	/// afterwards.
	/// </summary>
	void dlApkSucc(){
		m_step = update_step.none;
	}
	
	void dlApkFailed(string error = ""){
		m_step = update_step.ask_retry_server;
		m_scene.askReDLApk(error);
	}
		
	/// <summary>
	/// Requests the resource version list for the current local resource version, with resExt
	/// filling the t parameter.
	/// </summary>
	public void dlResVersion(bool newStart = false){
		if(newStart)
			m_serverDlTimes = 0;
		else
			m_serverDlTimes++;

		if(m_serverDlTimes > 5)	{
			dlApkFailed();
			return;
		}

		string url = gameRunTimeConfig.instance.getStringConfig("patch_url",string.Empty);
		url = string.Format(url,unityGameConfig.instance.Channel,unityGameConfig.instance.ResVersion,resExt);
		// In the Windows editor the request ignores the template and goes to a fixed test URL.
		if(win32test)
			url = "http://platform.gameupdate.example/update/patch?cid=baidu&ver=138&t=etc";

		m_httpdownload.start(url,localResVersionList);				
		//UI
		m_scene.setDoing("downloading resversion");
		m_scene.setNote(m_httpdownload.process.ToString()+"%");
		m_step = update_step.dl_res_version;
	}
	
	void checkDLResversion(){
		if(m_httpdownload.finished){
			if(m_httpdownload.success){
				m_scene.setNote("resversion download success");
				dlResVersionSucc();
			}
			else
			{
				m_scene.setNote("resversion download failed:" + m_httpdownload.error);
				dlResVersionFailed();
			}
		}else
			m_scene.setNote(m_httpdownload.process.ToString()+"%");
	}
	
	void dlResVersionSucc() {
		// Leaving dl_res_version first stops Update from polling again; each exit below then sets
		// its own state.
		m_step = update_step.none;
		
		string str = FileUtil.instance.readData(localResVersionList);

		JsonData json = litJson.getJson(str);
		
		//#,patches:list,packs:list
		if(json == null || 
		   !litJson.have(json, "patches") ||
		   !litJson.have(json, "packs")
		   ){
			dlResVersionFailed(str);
			return;
		}
		
		m_versionPatchesInfo = json["patches"];
		m_versionPacksInfo = json["packs"];

		checkResUpdate();
	}
	
	void dlResVersionFailed(string error = ""){
		m_step = update_step.ask_retry_server;
		m_scene.askReDLResVersion(error);
	}
	
	/// <summary>
	/// Runs after each version list download and again after each extraction, so download and
	/// extraction repeat until the packs version no longer exceeds the reloaded local version.
	/// </summary>
	void checkResUpdate () {
		//新服务器上没有 更新信息
		if(m_versionPacksInfo == null || m_versionPacksInfo.Count == 0 || !litJson.have(m_versionPacksInfo, "version")){
			updateFinish();
			return;
		}

		// Example: local version 138 with packs version 140 continues, while packs version 138
		// finishes.
		if(litJson.intValue(m_versionPacksInfo, "version", 0) <= unityGameConfig.instance.ResVersion){
			updateFinish();
			return;
		}

		// Any ResType other than full downloads the packs entry directly.
		if(unityGameConfig.instance.ResType != "full"){
			m_versionDlInfo = m_versionPacksInfo;
			dlPack(true);
			return;
		}

		// For full, the first patch in list order whose version is at least the local version is
		// chosen. Example: local 138 with patches 137, 138, 139 picks the 138 entry. If none
		// qualifies, the update finishes.
		int count = m_versionPatchesInfo.Count;
		for(int i = 0; i < count; ++i){
			JsonData patch = m_versionPatchesInfo[i];
			if(litJson.intValue(patch, "version", 0) >= unityGameConfig.instance.ResVersion){
				m_versionDlInfo = patch;
				dlPack(true);
				return;
			}
		}

		updateFinish();
	}

	public void dlPack(bool newStart = false){
		if(newStart)
			m_serverDlTimes = 0;
		else
			m_serverDlTimes++;

		if(m_serverDlTimes > 5)	{
			// Once the retries run out, the update finishes instead of prompting, so the game goes
			// on with its current resources.
			dlPackFailed();
			return;
		}

		// The local path uses only the name's last segment, while the URL below uses the raw name.
		localPack = FileUtil.instance.pathCat(FileUtil.instance.writablePath(),localFileName(litJson.stringValue(m_versionDlInfo,"name",string.Empty)));

		string url = string.Format(gameRunTimeConfig.instance.getStringConfig("resource_url",string.Empty),resExt,litJson.stringValue(m_versionDlInfo,"name",string.Empty));

		m_httpdownload.start(url,localPack);				
		//UI
		m_scene.setDoing("downloading pack resource ");
		m_scene.setNote(m_httpdownload.process.ToString()+"%");
		m_step = update_step.dl_rec_pack;
	}

	public void dlPackSuccess(){
		uzipPack();
	}
	
	public void dlPackFailed(){
		updateFinish();
	}

	void checkDlPack() {
		if(m_httpdownload.finished){
			if(m_httpdownload.success){
				m_scene.setNote("pack download success");
				dlPackSuccess();
			}
			else {
				m_scene.setNote("pack download failed:" + m_httpdownload.error);
				dlPack(false);
			}
		}else
			m_scene.setNote(m_httpdownload.process.ToString()+"%");
	} 

	/// <summary>
	/// Only switches state; the extraction itself happens on the next Update call.
	/// </summary>
	void uzipPack () {
		m_step = update_step.uzip_res_pack;
	}

	/// <summary>
	/// Cuts a server-given name to its last path segment. Null gives an empty string, and so do .
	/// and .., for example ../x/y.zip gives y.zip.
	/// </summary>
	private string localFileName(string name) {
		string fileName = System.IO.Path.GetFileName(name ?? string.Empty);
		if(fileName == "." || fileName == "..")
			return string.Empty;
		return fileName;
	}

	/// <summary>
	/// Every way out changes m_step, so each pack is extracted once. An exception leads to
	/// ask_retry_server and a failed reload to none. Otherwise checkResUpdate leads to dl_rec_pack
	/// or finish.
	/// </summary>
	void uzipPackCheck() {
		try {
			// Extracts over the streaming assets path, overwriting existing files; any exception,
			// such as a bad archive, leads to the pack retry prompt.
			System.IO.Compression.ZipFile.ExtractToDirectory(localPack, FileUtil.instance.getStreamingAssetsPath(string.Empty), true);
		} catch(System.Exception e) {
			uzipPackFailed(e.Message);
			return;
		}
		// uzipPackSucc reloads ResVersion first, so the label below shows the new value.
		uzipPackSucc();
		m_scene.setResVersion(unityGameConfig.instance.ResVersion);
	}
	
	void uzipPackSucc() {
		// Renames version2.ini to version.ini inside the streaming assets path, then
		// loadLocalResVersion reads version.ini again to pick up the new resource version.
		FileUtil.instance.rename(FileUtil.instance.getStreamingAssetsPath(string.Empty), packResVersionFile,resVersionFile);
		if(loadLocalResVersion()){
			checkResUpdate();
		}
	}

	void uzipPackFailed(string error = "") {
		m_step = update_step.ask_retry_server;
		m_scene.askReDLPack(error);
	}
		
	void updateFinish(){
		// Update has no case for finish, so the machine stops here.
		m_step = update_step.finish;
		m_scene.setDoing(string.Empty);
		m_scene.setNote("update finish");
	}
}
