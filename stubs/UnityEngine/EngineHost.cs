// A stand-in for the Unity engine (not the engine): what the host program calls to play the engine's part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>One GUI call of a frame: Kind "label", "button" or "texture"; Text is the label or
        /// button text, or the texture's name.</summary>
        public class GuiRecord
        {
            public string Kind { get; private set; }
            public string Text { get; private set; }
            public Rect Position { get; private set; }
            internal GuiRecord(string kind, string text, Rect position) { Kind = kind; Text = text; Position = position; }
            public override string ToString() { return Kind + ": " + Text; }
        }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action builder) { Engine.s_scenes[name] = builder; }

        /// <summary>Immediate: destroys every root not kept by DontDestroyOnLoad, then runs the builder.</summary>
        public static void LoadScene(string name) { Engine.LoadNow(name); }

        /// <summary>Start (new ones), Update, trigger contacts, OnGUI, pending destroys, pending level load.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            GUI.s_pressNow = GUI.s_pressNext;
            GUI.s_pressNext = new HashSet<string>();
            Engine.RunStarts();
            Engine.CallAll("Update");
            foreach (GameObject g in Engine.s_objects.ToArray())
                if (Engine.IsLive(g))
                    foreach (Component c in g.m_components)
                        if (c is AudioSource) ((AudioSource)c).Advance(deltaTime);
            Engine.RunTriggers();
            GUI.s_current = new List<GuiRecord>();
            Engine.CallAll("OnGUI");
            GUI.s_last = GUI.s_current;
            GUI.s_pressNow = new HashSet<string>();
            Engine.FlushDestroys();
            if (Engine.s_pendingLoad != null)
            {
                string name = Engine.s_pendingLoad;
                Engine.s_pendingLoad = null;
                Engine.LoadNow(name);
            }
        }

        /// <summary>GUI.Button with this text returns true during the next frame.</summary>
        public static void PressGui(string label) { GUI.s_pressNext.Add(label); }

        /// <summary>OnApplicationQuit to every live MonoBehaviour.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Engine.LiveBehaviours())
                if (mb.m_awoken) Engine.Call(mb, "OnApplicationQuit");
        }

        /// <summary>Forgets everything (objects are dropped without callbacks), back to the defaults.</summary>
        public static void Reset()
        {
            Engine.Reset();
            GUI.s_current = new List<GuiRecord>();
            GUI.s_last = new List<GuiRecord>();
            GUI.s_pressNext = new HashSet<string>();
            GUI.s_pressNow = new HashSet<string>();
            PlayerPrefs.Forget();
            Resources.Forget();
            Screen.width = 640;
            Screen.height = 1136;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Application.targetFrameRate = -1;
            Time.deltaTime = 0;
            QuitRequested = false;
        }

        /// <summary>The live root objects, in creation order.</summary>
        public static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject g in Engine.s_objects)
                if (g.transform.parent == null && Engine.IsLive(g)) roots.Add(g);
            return roots;
        }

        /// <summary>The last frame's GUI calls.</summary>
        public static List<GuiRecord> GuiRecords() { return new List<GuiRecord>(GUI.s_last); }

        /// <summary>The saved PlayerPrefs as "key=value" sorted by key, joined by ", ".</summary>
        public static string PrefsText() { return PlayerPrefs.Text(); }

        /// <summary>A new inactive template: out of the scene (no lifecycle, not found, never unloaded)
        /// while activeSelf stays true, so its clones are live and active.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            g.m_template = true;
            return g;
        }
    }
}
