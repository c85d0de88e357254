using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simple message box; pressing OK destroys it.
/// </summary>
public class MessagePanel : MonoBehaviour {

    public Text m_note;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void okBtn()
    {
        // lgameManager.messagePanel then compares equal to null, so the next message creates a new
        // box.
        Object.DestroyObject(gameObject);
    }

    public void setMessage(string s)
    {
        if (m_note != null)
            m_note.text = s;
    }

    void OnDestroy()
    {

    }
}
