/*
 * Condition on which items have left the play area, as reported by game.checkOutArea in a
 * comma-separated id list. The outcome depends on how many ids are out compared with the
 * configured "data" list.
 */
using UnityEngine;
using System;
using LitJson;

public class sessionOutAreaTarget : sessionTarget
{

    public sessionOutAreaTarget()
    {
        _type = sessionTarget.TargetType.out_area;
    }

    public override void initTarget(JsonData jsData)
    {
        base.initTarget(jsData);

        // Rebuilds the data text with the same commas, e.g. "3,4"; empty data leaves _argString
        // empty.
        string argvString = (string)jsData["data"];
        if (argvString != null && argvString.Length > 0)
        {
            string[] ss = argvString.Split(',');
            int sc = ss.Length;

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
    }

    public override int update(lgame game)
    {
        _get = false;

        string ids = game.checkOutArea();
        if (ids == string.Empty)
            return 0;

        string[] strs = ids.Split(',');
        string[] targetids = _argString.Split(',');
        // With targets "3,4": out "3" waits, out "4,3" matches in any order, out "3,7" neither
        // matches nor fires the default, and out "3,4,7" fires the default.
        if (strs.Length < targetids.Length)
        {
            return 0;
        }
        else if (strs.Length == targetids.Length)
        {
            int strsCount = strs.Length;
            bool check = true;
            for (int i = 0; i < strsCount; ++i)
            {
                // Each out id must be found among the targets; the first miss leaves check false
                // and stops the scan.
                check = false;
                for (int j = 0; j < strsCount; ++j)
                {
                    if (strs[i] == targetids[j])
                    {
                        check = true;
                        break;
                    }
                }
                if (!check)
                    break;
            }
            if (check)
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
                    // Neither success nor failed: marks the target as reached and returns 0.
                    _get = true;
                }
            }
        }
        else { 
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
