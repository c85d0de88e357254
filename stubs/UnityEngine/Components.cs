// A stand-in for the Unity engine (not the engine): assets, renderers, colliders, text meshes and audio (silent).
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_text;
        public TextAsset(string text) { m_text = text; }
        public string text { get { return m_text; } }
        public override string ToString() { return m_text; }
    }

    public class Texture : Object
    {
        internal int m_width, m_height;
        public int width { get { return m_width; } }
        public int height { get { return m_height; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_width = width; m_height = height; }

        /// <summary>Takes the size from the PNG header; nothing is decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            m_width = BigEndian(data, 16);
            m_height = BigEndian(data, 20);
            return true;
        }

        static int BigEndian(byte[] d, int at) { return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3]; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
        public Rect textureRect { get; internal set; }
        public float pixelsPerUnit { get; internal set; }
        public Texture2D texture { get; internal set; }
        internal Sprite() { pixelsPerUnit = 100; }
    }

    public class Font : Object
    {
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }

    public class Renderer : Component
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's size in units (pixels / pixelsPerUnit) times lossyScale, centred on the position.</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(sprite.rect.width / sprite.pixelsPerUnit * Math.Abs(s.x),
                    sprite.rect.height / sprite.pixelsPerUnit * Math.Abs(s.y), 0));
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
        public Font font;
    }

    public class Collider : Component
    {
    }

    /// <summary>Only x and y count for triggers: centre at the position (+ center), size x lossyScale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center = Vector3.zero;

        internal Vector3 WorldCenter() { return transform.position + Vector3.Scale(center, transform.lossyScale); }
        internal Vector3 WorldSize()
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
    }

    public class Camera : Component
    {
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }

        /// <summary>Length = data bytes / byte rate, from the RIFF header.</summary>
        internal static AudioClip FromWav(byte[] d)
        {
            AudioClip clip = new AudioClip();
            int byteRate = 0, dataSize = 0;
            for (int at = 12; at + 8 <= d.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(d, at, 4);
                int size = BitConverter.ToInt32(d, at + 4);
                if (id == "fmt " && at + 20 <= d.Length) byteRate = BitConverter.ToInt32(d, at + 16);
                if (id == "data") { dataSize = size; break; }
                at += 8 + size + (size & 1);
            }
            clip.length = byteRate > 0 ? (float)dataSize / byteRate : 0;
            return clip;
        }
    }

    /// <summary>Silent: isPlaying from Play until Stop, or until the clip's length has run when not looping.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        internal bool m_playing;
        internal float m_time;

        public bool isPlaying { get { return m_playing; } }
        public void Play() { m_playing = true; m_time = 0; }
        public void Stop() { m_playing = false; m_time = 0; }

        internal void Advance(float dt)
        {
            if (!m_playing || loop) return;
            // the frame in which the clip ran out stops it; a clip played in this frame starts now
            if (clip == null || m_time >= clip.length) m_playing = false;
            m_time += dt;
        }
    }
}
