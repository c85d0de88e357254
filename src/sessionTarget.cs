/*
 * Base class for session win/lose conditions. initTarget reads the outcome and its argument from
 * "ret", an optional default from "default" and start ids from "at". Subclasses set _type and
 * override update, whose base version returns -1.
 */
using System;
using LitJson;

using UnityEngine;

public class sessionTarget {
	public enum Result
	{
		none,
		sucess,
		resetPlayer,
		failed,
        session,
        nothing,
        untouchable
	};

    public enum TargetType
    {
        none,
        time_out,
        check_index,
        out_area,
    }

    /// <summary>
    /// Set by update when the condition holds but the outcome is neither success nor failed.
    /// </summary>
    protected bool _get = false ;

    protected TargetType _type = TargetType.none;
    public TargetType type
    {
        get{ return _type; }
    }

    protected string[] _checkStartIds ;

    protected float _argFloat = 0;
    public float argv0
    {
        get { return _argFloat; }
    }

    protected string _argString = string.Empty;
    public string argString
    {
        get { return _argString; }
    }

	
	protected Result	_result = Result.sucess;
	/// <summary>
	/// Applies when a condition fails, and stays failed if no "default" key is given.
	/// </summary>
	protected Result	_default = Result.failed;

    protected string _defaultArgv = string.Empty;
    protected string _resultArgv = string.Empty;

    public bool isGet
    {
        get { return _get; }
    }

    public Result result
    {
        get { return _result; }
    }

    public static Result getResult(string s)
    {
        // The "none" test runs before lowercasing, so "NONE" maps to failed while "Success" maps
        // to sucess; any unknown word also gives failed.
        if( s == null || s.Equals("none") )
        {
			return Result.none;
        }
        s = s.ToLower();
        if(s.Equals("success"))
		{
            return Result.sucess;
		}
		else if( s.Equals("resetplayer"))
		{
			return Result.resetPlayer;
		}
        else if (s.Equals("session"))
        {
            return Result.session;
        }
        else if (s == "nothing")
        {
            return Result.nothing;
        }
        else if (s == "untouchable")
        {
            return Result.untouchable;
        }
        return Result.failed;
    }
    protected void initResult(JsonData jsData)
    {
        string ss = (string)jsData["ret"];
        // "success,3" gives result sucess and argument "3"; parts after the second are ignored.
        string[] data = ss.Split(',');
        _result = getResult(data[0]);
        if(data.Length > 1)
        {
            _resultArgv = data[1];
        }
        if (litJson.have(jsData, "default"))
        {
            ss = (string)jsData["default"];
            data = ss.Split(',');
            _default = getResult(data[0]);
            if (data.Length > 1)
            {
                _defaultArgv = data[1];
            }
        }
    }
    protected void initCheckStart(JsonData jsData)
    {
        if (litJson.have(jsData, "at"))
        {
            string s = (string)jsData["at"];
            _checkStartIds = s.Split(',');
        }
    }
	

    public virtual void initTarget(JsonData jsData)
    {
        initResult(jsData);
        initCheckStart(jsData);
    }
	
	public virtual int	update( lgame game )
	{
		return -1;
	}

}
