/*
 * Sets up the folders and scene builders for a run, then turns text command lines into frames and
 * input on game objects. setup resets EngineHost, rebuilds the StreamingAssets copy under runDir,
 * points the Application paths at data and runDir, and registers one builder per scene name; it
 * must run before loadScene so that the names resolve. execute splits a line on spaces and
 * dispatches on its first word. wait runs fixed frames, while click, text, down, drag and up act
 * on an active object found by name. gui presses a control and runs one frame, and show prints the
 * object tree, the GUI records and the prefs.
 */
using System;
using System.IO;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Does the engine's part around the stand-in: paths, one builder per scene name, the frame loop and
/// the typed commands.
/// </summary>
public static class Host
{
    /// <summary>
    /// One frame lasts 1/30 s, and wait turns seconds into frames with it: for example, wait 0.1
    /// runs RoundToInt(0.1 * 30) = 3 frames.
    /// </summary>
    public const float frameTime = 1.0f / 30;

    /// <summary>
    /// Holds the titleType given to setup and stays blank until setup runs.
    /// </summary>
    public static string title = "";

    /// <summary>
    /// Frames take their real time, so background downloads advance as they would in the game.
    /// </summary>
    public static bool realTime;

    /// <summary>
    /// The wait loop checks this between frames, and Program's input loop checks it before each
    /// line, so a quit request during a frame stops both.
    /// </summary>
    public static bool quitting
    {
        get { return EngineHost.QuitRequested; }
    }

    /// <summary>
    /// The folder holding src/: the working folder or one of its parents.
    /// </summary>
    public static string findSources()
    {
        // Walks up from the working folder one parent at a time; at the root GetDirectoryName
        // returns null, which ends the loop.
        string dir = Directory.GetCurrentDirectory();
        while (dir != null && !File.Exists(Path.Combine(dir, "src", "Assembly-CSharp.csproj")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        // When no folder qualifies, this falls back to "src" under the working folder.
        return Path.Combine(dir ?? ".", "src");
    }

    /// <summary>
    /// Resources are read from data; StreamingAssets is copied into runDir, which also keeps the saved
    /// PlayerPrefs between runs.
    /// </summary>
    public static void setup(string data, string runDir, string titleType)
    {
        EngineHost.Reset();
        title = titleType;
        string streaming = Path.Combine(runDir, "StreamingAssets");
        // The old copy is deleted first, so files removed from data do not survive from an earlier
        // run; the persistent folder is left in place.
        if (Directory.Exists(streaming))
        {
            Directory.Delete(streaming, true);
        }
        copyFolder(Path.Combine(data, "StreamingAssets"), streaming);
        Directory.CreateDirectory(Path.Combine(runDir, "persistent"));
        // FileUtil reads these paths: writablePath returns persistentDataPath, and
        // getStreamingAssetsPath joins names onto streamingAssetsPath.
        Application.dataPath = data;
        Application.streamingAssetsPath = streaming;
        Application.persistentDataPath = Path.Combine(runDir, "persistent");

        EngineHost.RegisterScene("update", UpdateScene.build);
        EngineHost.RegisterScene("lgame_login", LoginScene.build);
        EngineHost.RegisterScene("lgame_story", StoryScene.build);
        EngineHost.RegisterScene("lgame", LgameScene.build);
    }

    public static void copyFolder(string from, string to)
    {
        // The destination is created even when the source is missing, so after setup
        // runDir/StreamingAssets exists either way; existing files are overwritten and subfolders
        // are copied recursively.
        Directory.CreateDirectory(to);
        if (!Directory.Exists(from))
        {
            return;
        }
        foreach (string f in Directory.GetFiles(from))
        {
            File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
        }
        foreach (string d in Directory.GetDirectories(from))
        {
            copyFolder(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }

    public static void loadScene(string scene)
    {
        EngineHost.LoadScene(scene);
    }

    public static void quit()
    {
        EngineHost.Quit();
    }

    public static void execute(string line, TextWriter output)
    {
        // Empty entries are dropped, so repeated spaces do not matter, and a blank line does
        // nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                // A missing number parses as 0, which gives zero frames.
                int frames = Mathf.RoundToInt(parse(words, 1) / frameTime);
                for (int i = 0; i < frames && !quitting; ++i)
                {
                    EngineHost.RunFrame(frameTime);
                    if (realTime)
                    {
                        // In real time each frame also sleeps (int)(33.33) = 33 ms.
                        System.Threading.Thread.Sleep((int)(frameTime * 1000));
                    }
                }
                break;
            case "click":
                // The named object must carry a Button component.
                GameObject btn = find(words, output);
                if (btn != null)
                {
                    btn.GetComponent<Button>().onClick.Invoke();
                }
                break;
            case "gui":
                // Only the leading "gui " is cut off, so a label keeps its inner spaces: "gui
                // Start Game" presses "Start Game".
                EngineHost.PressGui(line.Trim().Substring(4).Trim());
                EngineHost.RunFrame(frameTime);
                break;
            case "down":
            case "drag":
            case "up":
                pointer(words, output);
                break;
            case "text":
                GameObject t = find(words, output);
                if (t != null)
                {
                    // Words from the third onward are joined with single spaces, so "text note
                    // hello   world" sets "hello world"; with no words after the name, the text
                    // becomes empty.
                    t.GetComponent<Text>().text = string.Join(" ", words, 2, words.Length - 2);
                }
                break;
            case "show":
                show(output);
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static float parse(string[] words, int i)
    {
        // InvariantCulture makes "0.5" parse the same in every locale; an absent word gives 0.
        return i < words.Length ? float.Parse(words[i], CultureInfo.InvariantCulture) : 0;
    }

    /// <summary>
    /// The active object words[1]; for click, an optional words[2] picks the n-th of that name (from 1).
    /// </summary>
    static GameObject find(string[] words, TextWriter output)
    {
        GameObject go = words.Length > 1 ? GameObject.Find(words[1]) : null;
        // The plain Find only confirms that some active object has the name; the n-th search then
        // walks each root depth-first, sharing n across roots through ref.
        if (go != null && words[0] == "click" && words.Length > 2)
        {
            int n = int.Parse(words[2]);
            go = null;
            foreach (GameObject root in EngineHost.Roots())
            {
                // Once a hit is found, ?? skips the remaining roots. For example, with okBtn
                // appearing once under each of two roots, "click okBtn 2" brings n to 1 in the
                // first root and to 0 at the second root's okBtn. An n of 0 or less never reaches
                // zero, so no object is returned.
                go = go ?? nth(root.transform, words[1], ref n);
            }
        }
        if (go == null)
        {
            output.WriteLine("no active object: " + (words.Length > 1 ? words[1] : ""));
        }
        return go;
    }

    static GameObject nth(Transform t, string name, ref int n)
    {
        // An inactive object hides its whole subtree, so matches below it are not counted.
        if (!t.gameObject.activeSelf)
        {
            return null;
        }
        // Because of &&, n counts down only on a name match.
        if (t.name == name && --n == 0)
        {
            return t.gameObject;
        }
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject go = nth(t.GetChild(i), name, ref n);
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }

    static void pointer(string[] words, TextWriter output)
    {
        GameObject go = find(words, output);
        if (go == null)
        {
            return;
        }
        // The position comes from words 2 and 3 and defaults to 0, as in "drag rocker 100 -50".
        // Each matching handler on the object itself receives the event, in component order;
        // parents and children get nothing.
        PointerEventData e = new PointerEventData();
        e.position = new Vector2(parse(words, 2), parse(words, 3));
        foreach (Component c in go.GetComponents<Component>())
        {
            if (words[0] == "down" && c is IPointerDownHandler)
            {
                ((IPointerDownHandler)c).OnPointerDown(e);
            }
            else if (words[0] == "drag" && c is IDragHandler)
            {
                ((IDragHandler)c).OnDrag(e);
            }
            else if (words[0] == "up" && c is IPointerUpHandler)
            {
                ((IPointerUpHandler)c).OnPointerUp(e);
            }
        }
    }

    static void show(TextWriter output)
    {
        foreach (GameObject go in EngineHost.Roots())
        {
            showObject(go.transform, 0, output);
        }
        foreach (EngineHost.GuiRecord r in EngineHost.GuiRecords())
        {
            output.WriteLine("gui " + r.Kind + ": " + r.Text);
        }
        output.WriteLine("prefs: " + EngineHost.PrefsText());
    }

    /// <summary>
    /// Prints up to two decimals with trailing zeros dropped and a dot in every locale: 2.5 gives
    /// "2.5", 3 gives "3" and 0.123 gives "0.12".
    /// </summary>
    static string f(float v)
    {
        return v.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string v3(Vector3 v)
    {
        return "(" + f(v.x) + "," + f(v.y) + "," + f(v.z) + ")";
    }

    static string color(Color c)
    {
        return "(" + f(c.r) + "," + f(c.g) + "," + f(c.b) + "," + f(c.a) + ")";
    }

    static void showObject(Transform t, int depth, TextWriter output)
    {
        GameObject go = t.gameObject;
        // Indents two spaces per depth, so the output mirrors the hierarchy.
        string s = new string(' ', depth * 2) + go.name;
        if (!go.activeSelf)
        {
            // An inactive object prints only its name, and its children are not listed.
            output.WriteLine(s + " (inactive)");
            return;
        }
        s += " pos" + v3(t.position) + " scale" + v3(t.localScale);
        // Rotation appears only when it is non-zero, which keeps most lines short.
        if (t.localEulerAngles != Vector3.zero)
        {
            s += " rot" + v3(t.localEulerAngles);
        }
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            s += " text\"" + text.text + "\" color" + color(text.color);
        }
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (mesh != null)
        {
            s += " text\"" + mesh.text + "\" color" + color(mesh.color);
        }
        Image image = go.GetComponent<Image>();
        if (image != null)
        {
            s += " image" + (image.sprite != null ? "\"" + image.sprite.name + "\"" : "") + " color" + color(image.color);
        }
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            s += " sprite" + (sr.sprite != null ? "\"" + sr.sprite.name + "\"" : "") + " color" + color(sr.color);
        }
        AudioSource audio = go.GetComponent<AudioSource>();
        // Audio is listed only while it is playing.
        if (audio != null && audio.isPlaying)
        {
            s += " playing\"" + (audio.clip != null ? audio.clip.name : "") + "\" volume " + f(audio.volume);
        }
        output.WriteLine(s);
        for (int i = 0; i < t.childCount; ++i)
        {
            showObject(t.GetChild(i), depth + 1, output);
        }
    }
}
