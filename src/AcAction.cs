/*
 * Base for per-frame UI actions: runWidthTarget binds a GameObject and its UIBaseItem, update is
 * then called each frame and forwards to updateAction unless Active is false, finish reports
 * completion, and recover resets loop state so the action can be reused.
 */
using UnityEngine;

public class AcAction {
	public int actionTag;
	protected GameObject m_target;
	protected UIBaseItem m_item;

	protected int m_loops = 0;
	protected bool m_active = true;
	protected int m_MaxLoops;

	public AcAction(){
		m_MaxLoops = 1;
		m_loops = 0;
	}

	/// <summary>
	/// Returns this so it can be chained after construction; it also restarts the loop count.
	/// </summary>
	public AcAction setRepeat(int times){
		m_MaxLoops = times;
		m_loops = 0;
		return this;
	}

	public bool Active{
		get{return m_active;}
		set{m_active = value;}
	}
	public virtual void runWidthTarget(GameObject target){
		m_target = target;
		m_item = m_target.GetComponent<UIBaseItem> ();
	}

	public void update(){
		if (!m_active) {
			return;
		}
		updateAction ();
	}

	protected virtual void updateAction(){
	}

	public virtual void recover(){
		m_loops = 0;
	}

	/// <summary>
	/// A plain AcAction never finishes, so subclasses must override this to end.
	/// </summary>
	public virtual bool finish(){
		return false;
	}
}
