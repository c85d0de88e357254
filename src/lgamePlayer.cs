using UnityEngine;

/// <summary>
/// The player of a normal level, moved by lgame with the rocker.
/// </summary>
public class lgamePlayer : MonoBehaviour
{
    protected Transform m_transform;

    public Transform PlayerTransform
    {
        get
        {
            if (m_transform == null)
            {
                m_transform = gameObject.transform;
            }
            return m_transform;
        }
    }
}
