/*
 * Base for timed actions: each update adds GameTime.deltaTime to the elapsed time, turns it into
 * m_percent for subclasses, and handles loop ends by calling onRepeat, so a subclass only has to
 * map m_percent to its effect.
 */
using UnityEngine;

public class AcTimeAction : AcAction {
	private float m_duration;
	private float m_delta;
	protected float m_percent;


	private AcTimeAction(){
		m_duration = 0.0f;
		m_delta = 0.0f;
		m_percent = 0.0f;
	}

	protected AcTimeAction(float duration):base(){
		m_duration = duration;
		m_delta = 0.0f;
		m_percent = 0.0f;
	}

	public override void recover(){
		base.recover ();
		m_delta = 0.0f;
		m_percent = 0.0f;
	}

	protected override void updateAction(){
		base.updateAction ();
		m_delta += GameTime.deltaTime;
		m_percent = m_delta / m_duration;
		if (m_percent >= 1.0f) {
			m_loops ++;
			//最后一次了
			if(m_loops == m_MaxLoops){
				// Clamping keeps the last frame exactly at the end value; elapsed time stays at or
				// past the duration, so finish returns true from here on.
				m_percent = 1.0f;
			}
			else{
				onRepeat();
				
				m_delta -= m_duration;
				// A long frame may skip several whole loops, each still repeated; leftover time
				// carries into the next loop.
				while(m_delta > m_duration){
					m_loops ++;
					if(m_loops == m_MaxLoops){
						m_percent = 1.0f;
						return;
					}
					onRepeat();
					m_delta -= m_duration;
				}
				// Example: duration 1, three loops, and a 2.5 second frame from zero. Loops 1 and
				// 2 each call onRepeat, delta falls to 0.5, and the percent becomes 0.5.
				m_percent = m_delta / m_duration;
			}
		}
	}

	protected virtual void onRepeat(){
	}

	public override bool finish(){
		// Between loops the elapsed time has been cut below the duration, so this returns true
		// only once the final loop is clamped.
		if (m_delta < m_duration) {
			return false;
		}
		return true;
	}
}
