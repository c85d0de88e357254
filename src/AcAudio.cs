/*
 * Plays a sound effect once when started and reports itself finished at once, so a queue moves
 * past it on its first update.
 */
using UnityEngine;

public class AcAudio : AcAction {
	protected string m_name;
	protected int m_loop;

	public AcAudio(string name, int loop){
		m_name = name;
		m_loop = loop;
	}

	public override void runWidthTarget(GameObject target){
		base.runWidthTarget (target);
		// An empty name skips playback; m_loop is passed to soundManager and is separate from the
		// action's own repeat count.
		if (m_name.Length > 0) {
			soundManager.playEffect(m_name, m_loop);
		}
	}

	public override bool finish(){
		return true;
	}
}
