/*
 * Static helpers that parse JSON text with LitJson and read typed values from a JsonData object,
 * returning null or a caller default instead of throwing.
 */
using System;
using LitJson;
using UnityEngine;
using System.Globalization;

public class litJson {
    public litJson() { }
    /// <summary>
    /// Null, empty or unparsable text all give null.
    /// </summary>
    public static JsonData getJson(string s) {
        if (s == null || s == string.Empty)
            return null;
        JsonData tmp = null;
        try {
            tmp = JsonMapper.ToObject(s);
        } catch (Exception) 
        {
        }
        return tmp;
    }

    public static string stringValue( JsonData jsData , string key ,string s = "")
    {
        try
        {

            // Non-string values come back in their ToString form, e.g. the number 5 gives "5"; any
            // lookup failure falls back to s.
            if (!jsData[key].IsString)
                return jsData[key].ToString();
            return (string)jsData[key];
        }
        catch (Exception )
        {
        }
        return s;
    }
    public static int intValue(JsonData jsData, string key ,int d = 0)
    {
        try
        {
            // A value that is not an int must be a numeric string: "12" gives 12, and anything
            // else returns d.
            if (!jsData[key].IsInt)
                return int.Parse( (string)jsData[key] );
            return (int)jsData[key];
        }
        catch (Exception )
        {
        }
        return d;
    }
    public static float flatValue(JsonData jsData, string key ,float d = 0.0f)
    {
        try
        {
            if (!jsData[key].IsDouble)
                return float.Parse( (string)jsData[key], CultureInfo.InvariantCulture );
            return (float)(double)jsData[key];
        }
        catch (Exception )
        {
        }
        return d;
    }
    public static bool have(JsonData jsData, string key)
    {
        try 
        {
            // Any lookup failure counts as absent.
            if (jsData[key] != null)
                return true;
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
