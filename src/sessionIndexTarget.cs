/*
 * Win/lose condition that compares the ids the player has triggered with a configured id list.
 * initTarget reads the list from "data" and the optional "asIndex" flag, and update runs the
 * checks and ends the game through lgameManager when the condition resolves.
 */
using UnityEngine;
using System;
using LitJson;

public class sessionIndexTarget : sessionTarget
{

    /// <summary>
    /// True compares in exact order; set false when "asIndex" is present and not "1", which
    /// switches to an any-order membership test.
    /// </summary>
    protected bool asIndex = true;

    public sessionIndexTarget()
    {
        _type = sessionTarget.TargetType.check_index;
    }

    public override void initTarget(JsonData jsData)
    {
        base.initTarget(jsData);

        string argvString = (string)jsData["data"];
        if (argvString != null && argvString.Length > 0)
        {
            
            string[] ss = argvString.Split(',');
            int sc = ss.Length;

            // _argString ends as the data text with the same commas, e.g. "2,5"; with empty data
            // it stays empty.
            _argString = string.Empty;
            
            for (int i = 0; i < sc; ++i)
            {
                if (i != 0)
                {
                    _argString += ",";
                }
                _argString += ss[i];
            }
        }
        if (litJson.have(jsData, "asIndex"))
        {
            if (litJson.stringValue(jsData, "asIndex", string.Empty) != "1")
            {
                asIndex = false;
            }
        }
    }

    public override int update(lgame game)
    {
        _get = false;

        string ids = game.TriggerIdData;
        
        if (ids == string.Empty)
            return 0;

        string[] strs = ids.Split(',');
        string[] targetids = _argString.Split(',');
        bool have;
        // With "at" configured only the last triggered id is tested: for at "5", triggered "2,5"
        // goes on while "5,2" returns 0.
        if (_checkStartIds != null && _checkStartIds.Length > 0)
        {
            have = false;
            for (int i = 0; i < _checkStartIds.Length; ++i)
            {
                if (strs[strs.Length - 1] == _checkStartIds[i])
                {
                    have = true;
                }
            }
            if (!have)
            {
                return 0;
            }
        }
        // Fewer triggered ids than targets means still waiting, so no default outcome fires yet.
        if (strs.Length < targetids.Length)
        {
            return 0;
        }


        bool find = true;
		// With targets "2,5", exact mode matches only "2,5"; membership mode also matches "5,3,2"
		// because each target appears somewhere.
		if (asIndex) {
			if(ids != _argString) {
				find = false;
			}
		} else {
			int len1 = strs.Length;
			int len2 = targetids.Length;
			foreach ( string i in targetids) {
				bool inner = false;
				foreach (string j in strs) {
					if(j == i) {
						inner = true;
						break;
					}
				}
				if(!inner) {
					find = false;
					break;
				}
			}
		}
        if (find)
        {
            if (result == sessionTarget.Result.sucess)
            {
                lgameManager.instance().LGame.GameFinish(sceneBase.callType.success, _resultArgv);
                return 1;
            }
            else if (result == sessionTarget.Result.failed)
            {
                lgameManager.instance().LGame.GameFinish(sceneBase.callType.failed, _resultArgv); 
                return 1;
            }
            else
            {
                _get = true;
                return 0;
            }
        }
        else
        {
            // A mismatch with at least as many ids as targets fires the default, which is failed
            // unless "default" was configured, e.g. "2,4" against "2,5".
            if (_default == sessionTarget.Result.failed)
            {
                lgameManager.instance().LGame.GameFinish(sceneBase.callType.failed, _defaultArgv);
                return 1;
            }
            else if (_default == sessionTarget.Result.sucess)
            {
                lgameManager.instance().LGame.GameFinish(sceneBase.callType.success, _defaultArgv);
                return 1;
            }
        }

        return 0;
    }
}
