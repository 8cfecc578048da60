/*
 * ShareStart only sets a flag, and the next Update runs Exec once and clears it. On Android, Exec
 * passes a hashtag and the latest screenshot path from this object's screenshotScript to a static
 * Java method; on other platforms it does nothing.
 */
using UnityEngine;

public class ShareScript : MonoBehaviour
{
	private bool m_IsShareExec;
	
	// Use this for initialization
	void Start ()
	{
		m_IsShareExec = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if( m_IsShareExec == true )
		{
			Exec();
			m_IsShareExec = false;
		}
	}
	
	public void	ShareStart()
	{
		m_IsShareExec = true;
	}
	
	private void	Exec()
	{
		screenshotScript scrScr = gameObject.GetComponent<screenshotScript>();
		
		if( Application.platform == RuntimePlatform.Android )
		{
			AndroidJavaObject	jo;
			jo = new AndroidJavaObject("net.quadato.intent.tweetIntent");
			string[] param = new string[2];
			param[0] = "#AAAR";
			param[1] = scrScr.getLatestDataPath();
			jo.CallStatic("tweet",param);
			jo.Dispose();
		}
	}
}
