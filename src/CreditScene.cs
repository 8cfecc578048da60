/*
 * Runs the credits screen as a small state machine driven from Update: each frame, the handler for
 * the current step checks whether the scene or popup animation has finished and advances the step.
 * The button handlers act only in the step they expect, so presses during an animation are
 * ignored. Site disables the main buttons, enables the popup buttons and opens the popup. Yes or
 * No reverses that and closes the popup, and Yes also opens an external page. Back disables the
 * main buttons and plays the out animation, after which OutProc changes to the title scene.
 */
using UnityEngine;

public class CreditScene : MonoBehaviour {

	public GameObject[]	m_MainButtons;
	
	public GameObject[]	m_PopupButtons;
	
	public GameObject  m_Popup;

	/// <summary>
	/// In and Out wait on this object's animation, PopupIn and PopupOut wait on the popup's
	/// animation, and Main and PopupMain wait for a button press.
	/// </summary>
	enum enmSeq
	{
		In,
		Main,
		Out,
		PopupIn,
		PopupMain,
		PopupOut,
	}
	
	private enmSeq m_eSeq = enmSeq.In;

	void Start () 
	{
		animation.Play("in");
		// Playing the close clip and moving its time to the clip length puts the popup in its
		// closed pose at once; InProc also waits for this clip to stop.
		m_Popup.animation.Play("Popup_out");
		m_Popup.animation["Popup_out"].time = m_Popup.animation["Popup_out"].length;
		clsSingleton<soundManager>.Instance.stopBGM();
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
			case enmSeq.PopupIn:
				PopupInProc();
				break;
			case enmSeq.PopupMain:
				PopupMainProc();
				break;
			case enmSeq.PopupOut:
				PopupOutProc();
				break;
		}
	}
	
	void InProc()
	{
		// Both animations have to be idle, because Start plays one on each object.
		if( ! animation.isPlaying && ! m_Popup.animation.isPlaying ){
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

	void PopupInProc()
	{
		if(!m_Popup.animation.isPlaying)
		{
			m_eSeq = enmSeq.PopupMain;
		}
	}
	void PopupMainProc()
	{
	}
	void PopupOutProc()
	{
		if(!m_Popup.animation.isPlaying)
		{
			m_eSeq = enmSeq.Main;
		}
	}
	
	public void PushSite()
	{
		// Accepted only in Main, so the button has no effect while an animation is running or the
		// popup is open.
		if(m_eSeq == enmSeq.Main)
		{
			foreach(GameObject go in m_MainButtons)
			{
				UIButton button = go.GetComponent< UIButton >();
				if(button)
				{
	        		button.isEnabled = false;
				}
			}
			foreach(GameObject go in m_PopupButtons)
			{
				UIButton button = go.GetComponent< UIButton >();
				if(button)
				{
	        		button.isEnabled = true;
				}
			}
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.MsgWindow);
			// The popup is activated before its open animation is played.
			m_Popup.SetActive(true);
			m_Popup.animation.Play("Popup_in");
			m_eSeq = enmSeq.PopupIn;
		}
	}
	public void PushBack()
	{
		if(m_eSeq == enmSeq.Main)
		{
			foreach(GameObject go in m_MainButtons)
			{
				UIButton button = go.GetComponent< UIButton >();
				if(button)
				{
	        		button.isEnabled = false;
				}
			}
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			m_eSeq = enmSeq.Out;
			animation.Play("out");
		}
	}
	
	public void PushPopupYes()
	{
		// The popup buttons act only once the open animation has finished (PopupMain); this
		// handler hands input back to the main buttons.
		if(m_eSeq == enmSeq.PopupMain)
		{
			foreach(GameObject go in m_MainButtons)
			{
				UIButton button = go.GetComponent< UIButton >();
				if(button)
				{
	        		button.isEnabled = true;
				}
			}
			foreach(GameObject go in m_PopupButtons)
			{
				UIButton button = go.GetComponent< UIButton >();
				if(button)
				{
	        		button.isEnabled = false;
				}
			}
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			m_eSeq = enmSeq.PopupOut;
			m_Popup.animation.Play("Popup_out");
			// The page is opened while the popup's close animation starts; PopupOutProc returns to
			// Main when that animation stops.
			Application.OpenURL("http://www.label.example/artist/");
		}
	}
	
	public void PushPopupNo()
	{
		if(m_eSeq == enmSeq.PopupMain)
		{
			foreach(GameObject go in m_MainButtons)
			{
				UIButton button = go.GetComponent< UIButton >();
				if(button)
				{
	        		button.isEnabled = true;
				}
			}
			foreach(GameObject go in m_PopupButtons)
			{
				UIButton button = go.GetComponent< UIButton >();
				if(button)
				{
	        		button.isEnabled = false;
				}
			}
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			m_eSeq = enmSeq.PopupOut;
			m_Popup.animation.Play("Popup_out");
		}
	}	
	
		enum enmMainButtonType
		{
			Site,
			Back,
			Max
		}
		
		enum enmPopupButtonType
		{
			Yes,
			No,
			Max
		}
	
}
