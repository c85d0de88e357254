using UnityEngine;

/// <summary>
/// One part of an lGameObject (a character or an icon). Runs the inner effects: jump, rotation,
/// scale and alpha, each after its own delay in seconds of GameTime.
/// </summary>
public class lInerItem : MonoBehaviour
{
    public lGameObject parentObject;

    protected Transform m_transform;
    protected Color m_color = Color.white;
    protected float m_ControlAlpha = 1;

    protected Vector3 m_baseScale = Vector3.one;

    protected bool m_jump = false;
    protected float m_jumpSpeed;
    protected float m_jumpDuration;
    protected float m_jumpDelay;
    protected float m_jumpTime;
    protected float m_jumpOffset;

    protected bool m_rotate = false;
    protected Vector3 m_rotateSpeed;
    protected float m_rotateDelay;
    protected bool m_rotateRunning = false;
    protected Quaternion m_restRotation;

    protected bool m_scale = false;
    protected float[] m_scaleSpeed = new float[3];
    protected float[] m_scaleFactor = { 1, 1, 1 };
    protected float m_scaleMax;
    protected float m_scaleMin;
    protected float m_scaleDelay;

    protected bool m_alpha = false;
    protected float m_alphaSpeed;
    protected float m_alphaMin;
    protected float m_alphaMax;
    protected float m_alphaDelay;
    protected bool m_alphaRunning = false;
    protected float m_restAlpha;

    virtual public float ControlAlpha
    {
        get
        {
            return m_ControlAlpha;
        }
        set
        {
            m_ControlAlpha = value;
        }
    }

    void Start()
    {
        startObject();
    }

    protected virtual void startObject()
    {
        m_transform = gameObject.transform;
    }

    public virtual void setColor(Color c)
    {
        m_color = c;
    }

    /// <summary>
    /// The resting local scale; the scale effect swings around it.
    /// </summary>
    public void setBaseScale(float x, float y, float z)
    {
        m_baseScale = new Vector3(x, y, z);
        gameObject.transform.localScale = new Vector3(x * m_scaleFactor[0], y * m_scaleFactor[1], z * m_scaleFactor[2]);
    }

    public float getBaseScaleX()
    {
        return m_baseScale.x;
    }

    /// <summary>
    /// Hops up at speed world units a second and back down, one hop per duration seconds.
    /// </summary>
    public void setJumpEffect(bool enabled, float speed, float duration, float delay)
    {
        m_jump = enabled;
        m_jumpSpeed = speed;
        m_jumpDuration = duration;
        m_jumpDelay = delay;
        m_jumpTime = 0;
        if (!m_jump)
        {
            setJumpOffset(0);
        }
    }

    /// <summary>
    /// Degrees a second around local x, y, z.
    /// </summary>
    public void setRotationEffect(bool enabled, float x, float y, float z, float delay)
    {
        if (!enabled && m_rotateRunning)
        {
            gameObject.transform.localRotation = m_restRotation;
        }
        m_rotate = enabled;
        m_rotateSpeed = new Vector3(x, y, z);
        m_rotateDelay = delay;
        m_rotateRunning = false;
    }

    /// <summary>
    /// Each axis swings between min and max times the base scale, at x, y, z a second.
    /// </summary>
    public void setScaleEffect(bool enabled, float x, float y, float z, float max, float min, float delay)
    {
        m_scale = enabled;
        m_scaleSpeed[0] = x;
        m_scaleSpeed[1] = y;
        m_scaleSpeed[2] = z;
        m_scaleMax = max;
        m_scaleMin = min;
        m_scaleDelay = delay;
        m_scaleFactor = new float[] { 1, 1, 1 };
        setBaseScale(m_baseScale.x, m_baseScale.y, m_baseScale.z);
    }

    /// <summary>
    /// The item's own alpha swings between min and max at speed a second; it shows as
    /// m_color.a times ControlAlpha.
    /// </summary>
    public void setAlphaEffect(bool enabled, float speed, float min, float max, float delay)
    {
        if (!enabled && m_alphaRunning)
        {
            setColor(new Color(m_color.r, m_color.g, m_color.b, m_restAlpha));
        }
        m_alpha = enabled;
        m_alphaSpeed = speed;
        m_alphaMin = min;
        m_alphaMax = max;
        m_alphaDelay = delay;
        m_alphaRunning = false;
    }

    void Update()
    {
        float dt = GameTime.deltaTime;
        if (m_jump)
        {
            m_jumpDelay -= dt;
            if (m_jumpDelay <= 0)
            {
                m_jumpTime += dt;
                float t = m_jumpTime % m_jumpDuration;
                setJumpOffset(m_jumpSpeed * (t < m_jumpDuration / 2 ? t : m_jumpDuration - t));
            }
        }
        if (m_rotate)
        {
            m_rotateDelay -= dt;
            if (m_rotateDelay <= 0)
            {
                if (!m_rotateRunning)
                {
                    m_rotateRunning = true;
                    m_restRotation = m_transform.localRotation;
                }
                m_transform.Rotate(m_rotateSpeed.x * dt, m_rotateSpeed.y * dt, m_rotateSpeed.z * dt);
            }
        }
        if (m_scale)
        {
            m_scaleDelay -= dt;
            if (m_scaleDelay <= 0)
            {
                // Each axis turns back at a bound it has reached while moving outward.
                for (int i = 0; i < 3; i++)
                {
                    if ((m_scaleFactor[i] <= m_scaleMin && m_scaleSpeed[i] < 0) || (m_scaleFactor[i] >= m_scaleMax && m_scaleSpeed[i] > 0))
                    {
                        m_scaleSpeed[i] *= -1;
                    }
                    m_scaleFactor[i] += m_scaleSpeed[i] * dt;
                }
                setBaseScale(m_baseScale.x, m_baseScale.y, m_baseScale.z);
            }
        }
        if (m_alpha)
        {
            m_alphaDelay -= dt;
            if (m_alphaDelay <= 0)
            {
                if (!m_alphaRunning)
                {
                    m_alphaRunning = true;
                    m_restAlpha = m_color.a;
                }
                float a = m_color.a;
                if ((a <= m_alphaMin && m_alphaSpeed < 0) || (a >= m_alphaMax && m_alphaSpeed > 0))
                {
                    m_alphaSpeed *= -1;
                }
                setColor(new Color(m_color.r, m_color.g, m_color.b, a + m_alphaSpeed * dt));
            }
        }
    }

    protected void setJumpOffset(float y)
    {
        Transform t = gameObject.transform;
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y - m_jumpOffset + y, t.localPosition.z);
        m_jumpOffset = y;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<lgamePlayer>() != null)
        {
            parentObject.onTrigger();
        }
    }
}
