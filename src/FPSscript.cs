/*
 * Shows a frame-rate readout in the world. Start spawns a copy of the text prefab at a fixed spot
 * relative to the UI camera height and clears its text. Update averages the per-frame rate over
 * each m_updateInterval seconds, writes the average to that copy's TextMesh, then resets the sums.
 */
using UnityEngine;

public class FPSscript : MonoBehaviour {
	
	public GameObject text;
	private GameObject txtInstance;
	private float m_accumulated;
	private float m_timeUntilNextInterval;
	private int m_numFrames;
	public float m_updateInterval = 1.0f;

	private float uiCamY = -100;
	private float widthScale = 12.8f;
	private float heightScale = 20.0f;
	private float widthScreen = 720;
	private float heightScreen = 1280;
	
	//----------------------------------------------------
	void Start()
	{
		// Calculate the world position for the FPS instance to be placed to remove the offset from the screen(left-up).
		txtInstance = (GameObject)Instantiate(text, new Vector3(((550 - widthScreen*0.5f)/widthScreen)*widthScale, uiCamY+((1200 - heightScreen*0.5f)/heightScreen)* -heightScale, 0.0f), Quaternion.identity);
		txtInstance.tag = "Untagged";
		txtInstance.transform.localScale *= 0.4f;
		txtInstance.GetComponent<TextMesh>().text = string.Empty;
		m_timeUntilNextInterval = m_updateInterval;
	}
	
	//----------------------------------------------------
	void Update()
	{
		m_timeUntilNextInterval -= Time.deltaTime;
		// Adds this frame's instantaneous rate, scaled by timeScale. At timeScale 1 and deltaTime
		// 1/60, each frame adds 60, so the average at the end of the interval is 60.
		m_accumulated += Time.timeScale/Time.deltaTime;
		++m_numFrames;

		if( m_timeUntilNextInterval <= 0)
		{
			float fps = m_accumulated/m_numFrames;
			string txtFPS = System.String.Format("FPS: {0:F2}",fps);
			
			txtInstance.GetComponent<TextMesh>().text = txtFPS;

			// Restarts the full interval and drops any overshoot, so each window is measured on
			// its own.
			m_timeUntilNextInterval = m_updateInterval;
			m_accumulated = 0;
			m_numFrames = 0;
		}	
	}
	
}
