/*
 * Scales an instrument sound's volume by this object's distance from the sound manager, keeping
 * full rate inside threshold.
 */
using UnityEngine;

public class InstController : MonoBehaviour
{
	private GameObject instrument;	
	public int instNumber;
	public float threshold = 10;

	public void Awake()
	{
		// If no manager exists at Awake, instrument stays null and Update does nothing.
		if(soundManager.Instance) instrument = soundManager.Instance.performInst(instNumber);
	}
	
	public void Update()
	{
		if(!instrument) return;
		Vector3 p1 = this.transform.position;
		Vector3 p2 = soundManager.Instance.transform.position;
		if(Vector3.Distance(p1,p2) > threshold)
		{
			// Falls off inversely with distance: threshold 10 at distance 40 gives a rate of 0.25.
			float rate = Mathf.Max(threshold/(Vector3.Distance(p1,p2)), 0.0f);
			instrument.GetComponent<soundEntityScript>().setDistanceRate(rate);
		}
		else 
		{
			instrument.GetComponent<soundEntityScript>().setDistanceRate(1.0f);
		}
	}
}
