/*
 * A failed check logs "ERROR:" plus the message, then execution continues.
 */
using UnityEngine;

public class LAssert {
	//对代码的断言处理 简单修改为一个Debug.LogError
	public static void Assert(bool b, string err){
		if (!b)
			Debug.LogError ("ERROR:" + err);
	}
}
