/*
 * Scene component that registers itself with the lgameManager singleton for its lifetime and, on
 * request, instantiates a panel prefab by index under the scene object named Canvas.
 */
using UnityEngine;

public class game_ui_manager : MonoBehaviour {

    public GameObject[] m_panlePFB;

	// Use this for initialization
	void Start ()
    {
        lgameManager.instance().UIManager = this;
	}

    void Update()
    {

    }

    private void OnDestroy()
    {
        lgameManager.instance().UIManager = null;
    }

    public void showPanel(int id)
    {
        if (id < m_panlePFB.Length)
        {
            Transform t = Object.Instantiate(m_panlePFB[id]).transform;
            t.SetParent(GameObject.Find("Canvas").transform);
        }
    }
}
