/*
 * Timed action with no effect on the target, used only to wait out its duration.
 */
using UnityEngine;

public class AcDelayTime : AcTimeAction {

	public AcDelayTime(float duration):base(duration){
	}

}
