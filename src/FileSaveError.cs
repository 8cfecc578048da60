/*
 * Holds the file save error screen in In until its animation stops, then in Main, where nothing
 * happens.
 */
using UnityEngine;

public class FileSaveError : MonoBehaviour
{
	enum enmSeq
	{
		In,
		Main,
	}
	
	private enmSeq m_eSeq = enmSeq.In;
	
	
	void Start () 
	{
	}
	
	void Update ()
	{
		switch(m_eSeq)
		{
			case enmSeq.In:
				InProc();
				break;
				
			case enmSeq.Main:
				MainProc();
				break;
		}		
	}
	
	void InProc()
	{
		if( ! animation.isPlaying ){
			m_eSeq = enmSeq.Main;
		}
	}
	void MainProc()
	{
	}
}
