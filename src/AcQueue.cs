/*
 * Runs child actions one after another on the same target. Each child is started with
 * runWidthTarget and updated each frame until its finish returns true; it is then recovered and
 * the next child is started. After the last child, the whole list repeats until the number of
 * passes set by setRepeat is reached.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcQueue : AcAction{
	protected List<AcAction> m_actions;

	protected bool m_finish;

	protected int m_index;

	public AcQueue(){
		m_finish = false;
		m_index = 0;
		m_actions = new List<AcAction> ();
	}

	public void addAction(AcAction action){
		m_actions.Add (action);
	}
	
	/// <summary>
	/// Resets every child as well, so the queue can run again from its first action.
	/// </summary>
	public override void recover(){
		base.recover();
		foreach (AcAction ac in m_actions) {
			ac.recover();
		}
		m_finish = false;
		m_index = 0;
	}

	public override void runWidthTarget(GameObject target){
		base.runWidthTarget (target);
		if (m_actions.Count > 0) {
			m_finish = false;
			m_index = 0;
			m_actions[m_index].runWidthTarget (target);
		}
	}

	protected override void updateAction(){
		base.updateAction ();
		// At least one action must be added before update runs, because the current index is used
		// without a count check.
		if (!m_finish) {
			m_actions [m_index].update ();
			if(m_actions[m_index].finish()){
				// Recovering a child before moving on lets the same child run again on a later
				// pass.
				m_actions[m_index].recover();
				m_index ++;
				if(m_index >= m_actions.Count){
					m_loops ++;
					if(m_loops == m_MaxLoops){
						m_finish = true;
						return;
					}
					m_index = 0;
				}
				// The next child starts now but is first updated on the following frame; it reads
				// its start values from the target at this moment.
				m_actions[m_index].runWidthTarget(m_target);
			}
		}
	}

	protected virtual void onRepeat(){
	}

	public override bool finish (){
		return m_finish;
	}
}
