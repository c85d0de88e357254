using UnityEngine;

/// <summary>
/// Jumps its panel by random offsets every frame for the time in GameTime, then puts it back.
/// </summary>
public class levelShake : MonoBehaviour
{
    protected float m_time;
    protected float m_distance;
    protected Vector2 m_restPos;
    protected RectTransform m_rt;

    public void shake(float time, float distance)
    {
        m_rt = GetComponent<RectTransform>();
        if (m_time <= 0)
        {
            m_restPos = m_rt.anchoredPosition;
        }
        m_time = time;
        m_distance = distance;
    }

    void Update()
    {
        if (m_time <= 0)
        {
            return;
        }
        m_time -= GameTime.deltaTime;
        if (m_time > 0)
        {
            m_rt.anchoredPosition = m_restPos + new Vector2(Random.Range(-m_distance, m_distance), Random.Range(-m_distance, m_distance));
        }
        else
        {
            m_rt.anchoredPosition = m_restPos;
        }
    }
}
