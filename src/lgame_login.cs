/*
 * Login scene: on start it registers itself with lgameManager, sets the step to "login" and
 * restarts the title music. When the debug flag is on, once the scene reaches its game step it
 * checks session data files one per update, also following files that sessions reference. It
 * reports the first problem it finds, or "no error" at the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class lgame_login : sceneBase{

	private string gui_index = string.Empty;

	public GameObject loginPanelPFB;

	void Awake(){
		// Keeps the screen from dimming or sleeping.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	override protected void sceneStart(){
		base.sceneStart ();
		lgameManager.instance ().LoginGame = this;

		Debug.Log ("lgame_login start");
		
		lgameManager.instance ().step = "login";

		soundManager.stopBgMusic ();
		soundManager.StartBgMusic ("title", -1);
		// The lists are created here, so checking can only begin after sceneStart.
		m_checking = lgameDatas.Instance.debugFlag;
		checkList = new List<string> ();
		checkedList = new List<string> ();
	}

	override protected void sceneUpdate(){
		base.sceneUpdate ();
		if (m_sceneStep == config.gameSceneStep.game) {
			if (m_checking) {
				// Checking one file per call spreads the work over many frames.
				checkSessions ();
			} 
		}
	}

	override protected void sceneDestory(){
		base.sceneDestory ();
		// Clears the manager's reference so it no longer points at this destroyed scene.
		lgameManager.instance ().LoginGame = null;

		Debug.Log ("lgame_login destroy");
	}

	override protected void sceneGUI(){
		base.sceneGUI ();
	}

	private bool m_checking;

	/// <summary>
	/// Index of the next session to check; it starts at zero and is never reset.
	/// </summary>
	private int checkIndex;
	private List<string> checkList;
	private List<string> checkedList;

	protected void checkSessionData(string fileName){
		// An empty name is skipped, but the caller still counts it as used.
		if (fileName.Length > 0) {
			// The name is recorded before validation, so a file that fails is not queued again
			// either.
			checkedList.Add(fileName);
			
			lgameManager.instance().showMessageBox("check fileData:" + fileName);
			
			string info = jsonChecker.checkJsonFile(fileName);
			// Any result other than "success" is shown in a message and ends the whole sweep.
			if(info != "success"){
				lgameManager.instance().showMessageBox("file:" + fileName + "\n" + info);

				m_checking = false;
				
				return;
			}
			string datas = lgameDatas.Instance.getSessionData (fileName, ".json");

			// Missing or empty data also ends the sweep.
			if (datas == null || datas.Length == 0) {
				lgameManager.instance().showMessageBox("data is nil:" + fileName);

				m_checking = false;
				
				return;
			}
			
			sessionData sData = sessionDescription.instance().createSessionData(datas, fileName, true);
			if (sData != null) {
				if(sData.uiType == sessionData.UIType.normal){
					// Only the normal UI type is cast and scanned for references; other types are
					// accepted with no further check.
					sesstionNormalData sData2 = (sesstionNormalData)sData;
					if(sData2.data.Length > 0){
						sessionItem tagItem;
						for(var i = 0; i < sData2.data.Length; i++){
							 tagItem = sData2.data[i];
							// Files named by success or failure results are queued so that linked
							// sessions are checked too, each once.
							if(tagItem.touchResult == sessionTarget.Result.failed || tagItem.touchResult == sessionTarget.Result.sucess){
								if(tagItem.touchResultArgv.Length > 0 && !checkedList.Contains(tagItem.touchResultArgv)){
									checkList.Add(tagItem.touchResultArgv);
								}
							}
						}
					}
				}
				
			} else {
				// A null result ends the sweep without any message.
				m_checking = false;
			}
		}
	}

	protected void checkSessions(){
		//遍历资源， 查找章节引用情况
		int count = lgameDatas.Instance.SessionCount;
		// Queued referenced files go before the next indexed session; a file already checked is not
		// queued again.
		if (checkList.Count > 0) {
			checkSessionData(checkList[0]);
			checkList.RemoveAt(0);
		} else if (checkIndex < count){
			checkSessionData (lgameDatas.Instance.getSessionName (checkIndex));
			checkIndex ++;
		} else {
			// Reached only when the queue is empty and every indexed session has been checked
			// without an error stopping the sweep.
			m_checking = false;

			lgameManager.instance().showMessageBox("no error");
		}
	}
}
