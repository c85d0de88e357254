/*
 * An item that finishes after a timeout. initData reads "timeOut" as "seconds" or "seconds,flag",
 * where flag "0" turns the wait off; update adds GameTime.deltaTime to the elapsed time only while
 * the wait is on, and isFinished is true once elapsed reaches the timeout or when the wait is off.
 */
using UnityEngine;
using System;
using LitJson;
using System.Globalization;

public class storyDelayItem : storyBaseItem {

	protected float 	m_detial;
	
	protected bool	m_bTimeOut;
	protected float	m_timeOut;
	
	public storyDelayItem() {
		m_type = StoryItemType.delay;
		
		m_detial = 0;
	}
	
	public storyDelayItem( storyDelayItem other) : base(other) {
		
		m_bTimeOut = other.timeOutEnabled;
		m_timeOut = other.timeOutTime;
		// Elapsed time is reset, so a clone times its wait from zero.
		m_detial = 0;
	}

	public override storyBaseItem clone() {
		return new storyDelayItem(this);
	}
	
	public override void initData( JsonData jsData, bool onlyProcessExitKey = false ) {
		base.initData(jsData, onlyProcessExitKey);
		
		if( litJson.have(jsData, "timeOut") ) {
			string s = (string)jsData["timeOut"];
			string[] ss = s.Split(new char[]{','});
			// setTimeOut switches the wait on, so the "0" flag must be applied after it; e.g.
			// "2.5" waits 2.5 seconds, while "2.5,0" stores 2.5 but does not wait.
			setTimeOut(float.Parse(ss[0], CultureInfo.InvariantCulture));
			
			if( (ss.Length > 1) && ss[1] == "0" ) {
				m_bTimeOut = false;
			}
		}
	}
	
	public bool timeOutEnabled {
		get { return m_bTimeOut; }
	}
	
	public float timeOutTime {
		get { return m_timeOut; }
	}
	
	public virtual void setTimeOut( float t ) {
		m_timeOut = t;
		m_bTimeOut = true;
	}
	
	
	public override void update() {
		base.update();
		
		if( timeOutEnabled ) {
			m_detial += GameTime.deltaTime;
		}
	}
	
	public override bool isFinished() {
		return base.isFinished() && ( (timeOutEnabled && m_detial >= m_timeOut) || !timeOutEnabled );   
	}
}
