using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game in the host for a test: fresh engine, fresh game singletons, a temp copy of the data.
/// </summary>
public static class TestHost
{
    public static string dataDir;
    static StringWriter s_output;
    static List<KeyValuePair<FieldInfo, object>> s_statics;

    /// <summary>
    /// Resets everything and copies src/Resources and src/StreamingAssets to a new dataDir, which the
    /// test may change before load.
    /// </summary>
    public static string prepare(string title = "")
    {
        restoreStatics();
        string root = Path.Combine(Path.GetTempPath(), "lgame_test_" + Guid.NewGuid().ToString("N"));
        string src = sources();
        dataDir = Path.Combine(root, "data");
        Host.copyFolder(Path.Combine(src, "Resources"), Path.Combine(dataDir, "Resources"));
        Host.copyFolder(Path.Combine(src, "StreamingAssets"), Path.Combine(dataDir, "StreamingAssets"));
        s_output = new StringWriter();
        Console.SetOut(s_output);
        Console.SetError(s_output);
        Host.setup(dataDir, Path.Combine(root, "run"), title);
        return dataDir;
    }

    public static void load(string scene)
    {
        Host.loadScene(scene);
    }

    public static void start(string scene, string title = "")
    {
        prepare(title);
        load(scene);
    }

    /// <summary>
    /// Runs host command lines, one a line; returns all that was printed since the last call.
    /// </summary>
    public static string run(string commands)
    {
        foreach (string line in commands.Split('\n'))
        {
            Host.execute(line, s_output);
        }
        string r = s_output.ToString();
        s_output.GetStringBuilder().Clear();
        return r;
    }

    /// <summary>
    /// Runs the action under a culture that writes decimals with a comma, as a phone's may.
    /// </summary>
    public static void withCommaDecimals(Action action)
    {
        CultureInfo old = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            action();
        }
        finally
        {
            CultureInfo.CurrentCulture = old;
        }
    }

    static string sources([CallerFilePath] string file = "")
    {
        return Path.Combine(Path.GetDirectoryName(file), "..", "src");
    }

    /// <summary>
    /// The game keeps singletons and settings in statics: the first call records their start values,
    /// every call puts them back.
    /// </summary>
    static void restoreStatics()
    {
        if (s_statics == null)
        {
            s_statics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in typeof(lgameManager).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition)
                {
                    continue;
                }
                foreach (FieldInfo fi in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!fi.IsLiteral && !fi.IsInitOnly)
                    {
                        s_statics.Add(new KeyValuePair<FieldInfo, object>(fi, fi.GetValue(null)));
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> p in s_statics)
        {
            p.Key.SetValue(null, p.Value);
        }
    }
}
