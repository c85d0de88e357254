/*
 * Image item that adds a file name to the shared UI fields; the "file" key goes through
 * setFileName, which marks the image_FileName bit so fileNameChanged reports that a name was
 * given, even for a copy, since the mask is copied by the base.
 */
using UnityEngine;
using LitJson;

public class storyShowImageItem : storyUIItem {
	
	protected string	m_fileName;
	
	public storyShowImageItem() {
		m_type = StoryItemType.show_image;
	}
	
	public storyShowImageItem( storyShowImageItem other) : base(other) {
		m_fileName = other.fileName;
	}
	
	public override storyBaseItem clone() {
		return new storyShowImageItem(this);
	}
	
	public override void initData( JsonData jsData, bool onlyProcessExitKey = false ) {
		base.initData(jsData, onlyProcessExitKey);
		
		if( litJson.have(jsData, "file" )) {
			string s = (string)jsData["file"];
			setFileName(s);
		}
	}
	
	public string fileName {
		get { return m_fileName; }
	}
	
	public virtual void setFileName( string f ) {
		m_fileName = f;
		m_changeFlag |= 1 << (int)pro_flag.image_FileName;
	}
	public bool fileNameChanged {
		get { return (m_changeFlag & (1 << (int)pro_flag.image_FileName)) > 0; }
	}
	
}
