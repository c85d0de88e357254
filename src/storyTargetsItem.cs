using UnityEngine;
using System;
using LitJson;

/// <summary>
/// Base for items that act on named targets: the "data" key holds comma-separated names that
/// setTarget splits into m_targets. The copy constructor copies the names into a new array, so a
/// clone and its source do not share one array.
/// </summary>
public class storyTargetsItem : storyBaseItem {

	public string[] m_targets;
	
	public storyTargetsItem() {
	}
	
	public storyTargetsItem( storyTargetsItem other) : base(other) {
		
		if( other.m_targets != null ) {
			m_targets = new string[other.m_targets.Length];
			for(int i=0,length=other.m_targets.Length;i<length;i++) {
				m_targets[i] = other.m_targets[i];
			}
		}
	}


	public override storyBaseItem clone() {
		return new storyTargetsItem(this);
	}
	
	public override void initData(JsonData jsData, bool onlyProcessExitKey = false) {
		base.initData(jsData, onlyProcessExitKey);
		
		if( litJson.have(jsData, "data") ) {
			this.setTarget((string)jsData["data"]);
		}
	}
	
	public void setTarget(string s) {
		string[] ss = s.Split(new char[]{','});
		// Split never returns null and returns at least one element, so this test always passes
		// and "a,b" gives two targets.
		if( ss != null && ss.Length > 0 ) {
			// A fresh array replaces any earlier targets rather than adding to them.
			m_targets = new string[ss.Length];
			for(int i=0;i<m_targets.Length;i++) {
				m_targets[i] = ss[i];
			}
		}
	}
}
