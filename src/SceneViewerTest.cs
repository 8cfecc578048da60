using UnityEngine;

public class SceneViewerTest : MonoBehaviour
{
	public GameObject stage;

	private ModelAnimation anim;
	
	// Use this for initialization
	void Start ()
	{
		anim = gameObject.GetComponent<ModelAnimation>();
		if (anim)
		{
			anim.playMotion("Live");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(20.0f, 20.0f, 120.0f, 50.0f), "SceneViewerTest");
	}
}
