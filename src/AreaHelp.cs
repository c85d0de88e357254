using UnityEngine;

/// <summary>
/// Maps design units (pixels of the design screen, origin bottom-left) to the world plane of the
/// level camera: 10 design units to a world unit, the design screen's centre at the world origin.
/// </summary>
public class AreaHelp
{
    protected static AreaHelp _instance;

    protected float m_unit = 10;

    protected AreaHelp()
    {
    }

    public static AreaHelp Instance
    {
        get
        {
            if (_instance == null)
                _instance = new AreaHelp();

            return _instance;
        }
    }

    public float gameAreaX(float x)
    {
        return (x - keepSize.m_designWidth / 2) / m_unit;
    }

    public float gameAreaY(float y)
    {
        return (y - keepSize.m_designHeight / 2) / m_unit;
    }

    public float gameAreaWidth(float w)
    {
        return w / m_unit;
    }

    public float gameAreaHeight(float h)
    {
        return h / m_unit;
    }

    /// <summary>
    /// The world rectangle the orthographic level camera shows; the same at every depth.
    /// </summary>
    public Rect getValiedRect(float z)
    {
        return new Rect(gameAreaX(0), gameAreaY(0), gameAreaWidth(keepSize.m_designWidth), gameAreaHeight(keepSize.m_designHeight));
    }
}
