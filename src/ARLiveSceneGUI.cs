using UnityEngine;

public class ARLiveSceneGUI : MonoBehaviour {
    public GameObject m_Manager;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
