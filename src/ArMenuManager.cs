/*
 * Drives the AR top menu through a per-frame sequence of entry animation, input, help and exit
 * animation. Pushes and Recognize only take effect in Main; they record what to do, and OutProc
 * acts on that record once the exit clip stops. The result is a scene change, the help view, or a
 * hand-off of recognition to ArLiveMenuManager with this object deactivated. ShortLost brings the
 * menu back from Live with only the back button shown.
 */
using UnityEngine;

/// <summary>
/// ARシーントップメニュー.
/// </summary>
public class ArMenuManager : MonoBehaviour
{
	#region enumeration
	/// <summary>
	/// Update dispatches on this value. Live and End have no handler, so the menu idles in them.
	/// The field's default, In, makes the menu start with its entry animation.
	/// </summary>
	private enum enmSeq
	{
		In,				//開始演出
		Main,			//動作中
		Help,			//ヘルプ動作中
		Out,			//終了演出
		Live,			//外カメラリアルタイム認識
		End,			//消滅待ち
	}

	/// <summary>
	/// Values index m_InfoStrings, so the recognizing message must be element 0.
	/// </summary>
	private enum enmInfoType
	{
		During,			//認識中メッセージ
		Success,		//認識成功
	}

	/// <summary>
	/// Non-negative values index m_Buttons, so the back button must be element 0, which ShortLost
	/// relies on. Invalid means no button was pushed, and OutProc reads that as a recognition
	/// request.
	/// </summary>
	private enum enmButtonType
	{
		Invalid = -1,
		Back = 0,		//戻る
		Help,			//ヘルプ
		Reset,			//リセット
	}

	/// <summary>
	/// Member names are used verbatim as sprite names by SettingGuideMessage, so renaming one
	/// changes the sprite shown.
	/// </summary>
	private enum enmGuideMessage
	{
		AR_textA_01,
		AR_textA_02,
		AR_textA_03,
		AR_textA_04,
	}

	#endregion
	#region variable

	//メニューコントローラー
	public ArLiveMenuManager	m_ArLiveMenuManager;

	//ボタン群
	public GameObject[]	m_Buttons;

	//タイプ別情報
	public GameObject[]	m_InfoStrings;

	private enmButtonType	m_eButtonType = enmButtonType.Invalid;
	private ArMenuTop.enmSceneType m_eSceneType;
	private enmSeq	m_eSeq;
	private GameObject	m_pcHelpView;
	private bool m_bBuy;
	#endregion
	#region property
	public ArMenuTop.enmSceneType SceneType {
		get { return m_eSceneType; }
		set{
			m_eSceneType = value;
		}
	}
	public bool IsExec {
		get
		{
			// True in every state but Main, so the push methods and Recognize are ignored during
			// animations, help, live mode and after End.
			return (m_eSeq != enmSeq.Main);
		}
	}
	public bool End {
		set{
			if( value )
			{
				m_eSeq = enmSeq.End;
			}
		}
	}
	#endregion

	/// <summary>
	/// 初期化.
	/// </summary>
	void Start()
	{
		// Buttons start disabled, so nothing can be pressed before InProc sees the entry animation
		// finish.
		foreach (GameObject button in m_Buttons)
		{
			UIButton pcUIButton = button.GetComponent<UIButton>();
			if (pcUIButton)
			{
				pcUIButton.isEnabled = false;
			}
		}

		foreach (GameObject text in m_InfoStrings)
		{
			text.SetActive(false);
		}

		if (FindObjectOfType<HelpPageManager>())
		{
			m_pcHelpView = FindObjectOfType<HelpPageManager>().gameObject;
			m_pcHelpView.SetActive(false);
		}

		// The guide sprite depends on SceneType, which ArMenuTop sets in Awake before this Start
		// runs.
		m_InfoStrings[(int)enmInfoType.During].SetActive(true);
		if (m_eSceneType == ArMenuTop.enmSceneType.AR)
		{
			SettingGuideMessage(enmGuideMessage.AR_textA_01);
		}
		else if (m_eSceneType == ArMenuTop.enmSceneType.MiniDoll)
		{
			SettingGuideMessage(enmGuideMessage.AR_textA_02);
		}
		else if (m_eSceneType == ArMenuTop.enmSceneType.Stamp)
		{
			SettingGuideMessage(enmGuideMessage.AR_textA_04);
		}
	}

	#region Update
	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		switch (m_eSeq)
		{
			case enmSeq.In:
				InProc();
				break;
			case enmSeq.Main:
				MainProc();
				break;
			case enmSeq.Help:
				HelpProc();
				break;
			case enmSeq.Out:
				OutProc();
				break;
		}
	}

	/// <summary>
	/// 演出しながら入る.
	/// </summary>
	private void InProc()
	{
		if (!animation.isPlaying)
		{
			foreach (GameObject button in m_Buttons)
			{
				UIButton pcUIButton = button.GetComponent<UIButton>();
				if (pcUIButton)
				{
					pcUIButton.isEnabled = true;
				}
			}
			m_eSeq = enmSeq.Main;
		}
	}
	
	/// <summary>
	/// 受付動作.
	/// </summary>
	private void MainProc()
	{
		//ARの場合初回起動
		if (m_eSceneType == ArMenuTop.enmSceneType.AR)
		{
			// Checked on every Main frame. When SaveManager.checkFirstMode returns true for the
			// mode, help opens through the same path as the help button. PushHelp leaves Main, so
			// this fires at most once per Main visit.
			if (SaveManager.checkFirstMode(SaveManager.enmMode.ar))
			{
				PushHelp();
			}
		}
		else if (m_eSceneType == ArMenuTop.enmSceneType.MiniDoll)
		{
			if (SaveManager.checkFirstMode(SaveManager.enmMode.miniDoll))
			{
				PushHelp();
			}
		}
		else if (m_eSceneType == ArMenuTop.enmSceneType.Stamp)
		{
			if (SaveManager.checkFirstMode(SaveManager.enmMode.stamp))
			{
				PushHelp();
			}
		}
	}

	/// <summary>
	/// ヘルプ.
	/// </summary>
	private void HelpProc()
	{
		// Help is left only after the help view deactivates itself, and the buttons come back the
		// same frame.
		if ((m_pcHelpView) && (!m_pcHelpView.activeSelf))
		{
			foreach (GameObject button in m_Buttons)
			{
				UIButton pcUIButton = button.GetComponent<UIButton>();
				if (pcUIButton)
				{
					pcUIButton.isEnabled = true;
				}
			}
			m_eSeq = enmSeq.Main;
		}
	}

	/// <summary>
	/// 演出しながら出て次に行く.
	/// </summary>
	private void OutProc()
	{
		if (!animation.isPlaying)
		{
			// Invalid means Recognize, not a button, started the exit. Control passes to the live
			// menu with the stored purchase flag, and this object deactivates.
			if (m_eButtonType == enmButtonType.Invalid)
			{
				m_ArLiveMenuManager.Recognize(m_bBuy);
				m_eSeq = enmSeq.Live;
				gameObject.SetActive(false);
			}
			else
			{
				switch (m_eButtonType)
				{
					case enmButtonType.Back:
						if (m_eSceneType != ArMenuTop.enmSceneType.Stamp)
						{
							SceneManager.changeScene(SceneManager.enumScene.TITLE);
						}
						else
						{
							SceneManager.changeScene(SceneManager.enumScene.RECORD);
						}
						break;
						
					case enmButtonType.Help:
						if (m_eSceneType == ArMenuTop.enmSceneType.AR)
						{
							ShowHelp(HelpPageManager.enmType.AR);
						}
						else if(m_eSceneType == ArMenuTop.enmSceneType.MiniDoll)
						{
							ShowHelp(HelpPageManager.enmType.MiniDoll);
						}
						else if (m_eSceneType == ArMenuTop.enmSceneType.Stamp)
						{
							ShowHelp(HelpPageManager.enmType.Stamp);
						}
						m_eSeq = enmSeq.Help;
						break;
	
					case enmButtonType.Reset:
						if (m_eSceneType == ArMenuTop.enmSceneType.AR)
						{
							 SceneManager.changeScene(SceneManager.enumScene.AR);
						}
						else if (m_eSceneType == ArMenuTop.enmSceneType.MiniDoll)
						{
							 SceneManager.changeScene(SceneManager.enumScene.MINI_DOLL);
						}
						else if (m_eSceneType == ArMenuTop.enmSceneType.Stamp)
						{
							 SceneManager.changeScene(SceneManager.enumScene.STAMP);
						}
						break;
				}
				// Cleared so that a later Recognize reaching Out takes the recognition branch.
				m_eButtonType = enmButtonType.Invalid;
			}
		}
	}

	/// <summary>
	/// ヘルプ表示
	/// </summary>
	private void ShowHelp(HelpPageManager.enmType eHelpType)
	{
		m_pcHelpView.GetComponent<HelpPageManager>().show();
		m_pcHelpView.GetComponent<HelpPageManager>().SettingHelpType(eHelpType);
	}

	/// <summary>
	///  Arガイドメッセージ設定
	/// </summary>
	private void SettingGuideMessage(enmGuideMessage eGuideMessage)
	{
		// If the child or its UISprite is missing, nothing changes.
		Transform pcTarget = this.transform.FindChild("AR_textA");
		if (pcTarget)
		{
			UISprite uiSprite = pcTarget.GetComponent<UISprite>();
			if (uiSprite)
			{
				uiSprite.spriteName = eGuideMessage.ToString();
			}
		}
	}
	#endregion

	#region Proc
	/// <summary>
	/// ボタン押した直後.
	/// </summary>
	/// <param name="eButtonType"></param>
	private void CommonPushProc(enmButtonType eButtonType)
	{
		// Disabling every button first blocks a second push before the state change is processed.
		foreach (GameObject button in m_Buttons)
		{
			UIButton pcUIButton = button.GetComponent<UIButton>();
			if (pcUIButton)
			{
				pcUIButton.isEnabled = false;
			}
		}

		m_eSeq = enmSeq.Out;
		m_eButtonType = eButtonType;

		if (clsSingleton<soundManager>.Instance)
		{
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
		}
	}

	/// <summary>
	/// 戻る押下.
	/// </summary>
	public void PushBack()
	{
		if (!IsExec)
		{
			CommonPushProc(enmButtonType.Back);
			animation.Play("out");
		}
	}

	/// <summary>
	/// ヘルプ押下.
	/// </summary>
	public void PushHelp()
	{
		if (!IsExec)
		{
			// Help plays no exit clip, so OutProc goes ahead as soon as the Animation component is
			// idle.
			CommonPushProc(enmButtonType.Help);
		}
	}
	
	/// <summary>
	/// 遊びなおす押下.
	/// </summary>
	public void PushReset()
	{
		if (!IsExec)
		{
			CommonPushProc(enmButtonType.Reset);
			animation.Play("out");
		}
	}
	
	/// <summary>
	/// 認識.
	/// </summary>
	/// <param name='bBuy'>
	/// true.Buy false.Buy成功後
	/// </param>
	public bool Recognize(bool bBuy)
	{
		if (!IsExec)
		{
			// The stored bBuy is passed to ArLiveMenuManager.Recognize once out_fade finishes.
			// Outside Main this returns false and changes nothing.
			animation.Play("out_fade");
			m_bBuy = bBuy;
			m_eSeq = enmSeq.Out;
			return true;
		}
		return false;
	}

	/// <summary>
	/// ライブフラグ解除.
	/// </summary>
	public void LiveFlagOn()
	{
		m_eSeq = enmSeq.Live;
	}

	/// <summary>
	/// シール一定時間認識しなくなったら.
	/// </summary>
	/// <returns></returns>
	public bool ShortLost()
	{
		// Acts only in Live and returns false otherwise. All buttons are hidden except back, the
		// menu fades in with the third guide sprite, and InProc re-enables input after in_fade.
		if (m_eSeq == enmSeq.Live)
		{
			foreach (GameObject button in m_Buttons)
			{
				button.SetActive(false);
			}
			m_Buttons[(int)enmButtonType.Back].SetActive(true);
			gameObject.SetActive(true);
			animation.Play("in_fade");

			SettingGuideMessage(enmGuideMessage.AR_textA_03);
			m_eSeq = enmSeq.In;
			return true;
		}
		return false;
	}

	/// <summary>
	/// フェードイン演出開始
	/// </summary>
	public void FadeInStart()
	{
		animation.Play("in");
	}

	/// <summary>
	/// フェードアウト演出開始
	/// </summary>
	public void FadeOutStart()
	{
		animation.Play("out");
	}

	/// <summary>
	/// アニメーションスピード設定
	/// </summary>
	/// <param name="speed"></param>
	public void SetAnimationSpeed(float speed)
	{
		// Both setters change the state of the default clip, not whichever clip is currently
		// playing.
		animation[animation.clip.name].speed = speed;
	}

	/// <summary>
	/// アニメーション時間設定
	/// </summary>
	/// <param name="time"></param>
	public void SetAniamtionTime(float time)
	{
		animation[animation.clip.name].time = time;
	}
	#endregion
}
