/*
 * Shows the first-boot notice only when SaveManager.checkFirstBoot() is true; otherwise it goes
 * straight to the title scene and deactivates itself. In Main, PushNext plays the out animation,
 * and once that stops OutProc changes to the title scene.
 */
using UnityEngine;

public class FirstScene : MonoBehaviour {
	
	enum enmSeq
	{
		In,
		Main,
		Out,
	}
	private enmSeq m_eSeq = enmSeq.In;

	void Start (){
		if (SaveManager.checkFirstBoot()) {
			clsSingleton<soundManager>.Instance.playSound (soundManager.enmSE.MsgWindow);
			animation.Play ("in");
		} else {
			SceneManager.changeScene (SceneManager.enumScene.TITLE);
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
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
			case enmSeq.Out:
				OutProc();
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
	void OutProc()
	{
		if( ! animation.isPlaying  ){
			SceneManager.changeScene( SceneManager.enumScene.TITLE );
		}	
	}

	public void PushNext()
	{
		// Reacts only after the in animation has ended, so a press during it is ignored.
		if(m_eSeq == enmSeq.Main)
		{
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			animation.Play("out");
			m_eSeq = enmSeq.Out;
		}
	}

}
