/*
 * Runs the record menu screen as a per-frame state machine in which Update dispatches on m_eSeq.
 * The normal path is Start, FadeIn, Ready, Main, and a button press leads on to Click, FadeOut and
 * finally a scene change or the Help state. StartProc swaps in icon sprites for the opened makers.
 * It also greys out and disables the Play button when fewer than two makers in a row from Maker_1
 * are open. The public Push handlers are accepted only in Main: they store the pressed button,
 * disable every button and play a sound, and setNextScene later acts on that stored button.
 */
using UnityEngine;

public class Record : MonoBehaviour
{
	// ボタン配列
	public GameObject[]     m_Buttons;

	public GameObject		m_HelpView;
	public GameObject		m_Loading;
	public GameObject		m_RecordIcons;
	public GameObject		m_PushPlay;

	/// <summary>
	/// m_eSeq is never assigned before the first Update, so it holds Start (the zero value) and the
	/// first frame runs StartProc.
	/// </summary>
	enum enmSeq
	{
		Start,
		FadeIn,
		Ready,
		Main,
		Click,
		FadeOut,
		Help,
	}
	
	/// <summary>
	/// Each value is cast to int and used as an index into m_Buttons in ClickProc, so the inspector
	/// array is expected in the order Play, Back, Help.
	/// </summary>
	enum enmButtonType
	{
		Play,
		Back,
		Help,
	}

	private enmSeq			m_eSeq;
	private enmButtonType	m_eButtonType;
	
	/// <summary>
	/// Number of makers open in an unbroken run from Maker_1, as counted by the nested checks in
	/// StartProc; a value below 2 disables Play.
	/// </summary>
	private int				m_MakerCount;
	
	// Use this for initialization
	void Start()
	{
		// 入場アニメーション
		animation.Play("in");
		
		// BGMを流す.
		if (!clsSingleton<soundManager>.Instance.isPlayBGM())
		{
		    // The map BGM is started only when no BGM is already playing, so music that is still
		    // running is not restarted.
		    clsSingleton<soundManager>.Instance.setBGM((int)soundManager.enmWave.Bgm_Map_0);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Each state handler runs once per frame and sets m_eSeq to move on, so a state lasts
		// until its handler changes it.
		switch( m_eSeq )
		{
		case enmSeq.Start:
			StartProc();
			break;
		case enmSeq.FadeIn:
			FadeInProc();
			break;
		case enmSeq.Ready:
			ReadyProc();
			break;
		case enmSeq.Main:
			MainProc();
			break;
		case enmSeq.Click:
			ClickProc();
			break;
		case enmSeq.FadeOut:
			FadeOutProc();
			break;
		case enmSeq.Help:
			HelpProc();
			break;
		}
	}
	
	private void StartProc()
	{
		int				num = 0;
		Transform		child = null;
		UISprite		sprite = null;
		
		// 設定状態からアイコン画像を取得する
		m_MakerCount = 0;
		// The enum value is 0-based and num is 1-based: Maker_3 (2) gives num 3, so child
		// "record_icon_3" gets sprite "Record_icon_3".
		for (SaveManager.enumInst i=SaveManager.enumInst.Maker_1; i<SaveManager.enumInst.InstNum; ++i)
		{
			if( SaveManager.isOpen(i) == true )
			{
				num = (int)i + 1;
				child = m_RecordIcons.transform.FindChild( "record_icon_" + num.ToString() );
				sprite = child.gameObject.GetComponent<UISprite>();
				sprite.spriteName = "Record_icon_" + num.ToString();
				
				m_MakerCount ++;
			}
		}
		
		// 設定数が2個未満であったらPlayボタンを使えないようにする
		m_MakerCount = 0;
		// Counting stops at the first closed maker: with Maker_1 and Maker_2 open, Maker_3 closed
		// and Maker_4 open, the result is 2.
		if( SaveManager.isOpen(SaveManager.enumInst.Maker_1 ) == true ) {
			m_MakerCount = 1;
			if( SaveManager.isOpen(SaveManager.enumInst.Maker_2 ) == true ) {
				m_MakerCount = 2;
				if( SaveManager.isOpen(SaveManager.enumInst.Maker_3 ) == true ) {
					m_MakerCount = 3;
					if( SaveManager.isOpen(SaveManager.enumInst.Maker_4 ) == true ) {
						m_MakerCount = 4;
						if( SaveManager.isOpen(SaveManager.enumInst.Maker_5 ) == true ) {
							m_MakerCount = 5;
							if( SaveManager.isOpen(SaveManager.enumInst.Maker_6 ) == true ) {
								m_MakerCount = 6;
								if( SaveManager.isOpen(SaveManager.enumInst.Maker_7 ) == true ) {
									m_MakerCount = 7;
								}
							}
						}
					}
				}
			}
		}

		// 再生数が2未満ならPlayボタンを封じる.
		if( m_MakerCount < 2 )
		{
			// Turning off the button, scale, offset and every color component keeps Play from
			// reacting or animating. The 0.5 alpha on each child sprite below makes it look greyed
			// out.
			UIButton 		uiButton = m_PushPlay.GetComponent<UIButton>();
			UIButtonScale	uiButtonScale = m_PushPlay.GetComponent<UIButtonScale>();
			UIButtonColor[]	uiButtonColor = m_PushPlay.GetComponents<UIButtonColor>();
			UIButtonOffset	uiButtonOffset = m_PushPlay.GetComponent<UIButtonOffset>();
			
			uiButtonScale.enabled = false;
			uiButtonOffset.enabled = false;
			uiButton.enabled = false;
			foreach( UIButtonColor uiBuColor in uiButtonColor )
			{
				uiBuColor.enabled = false;
			}
		
			UISprite[]			uiSprites = m_PushPlay.transform.GetComponentsInChildren<UISprite>();
			foreach( UISprite uiSprite in uiSprites )
			{
				uiSprite.alpha = 0.5f;
			}
		}
		
		// The "in" animation started in Start is already playing, and FadeInProc waits for it to
		// end.
		m_eSeq = enmSeq.FadeIn;
	}
	
	private void FadeInProc()
	{
		// フェードイン終了チェック
		if( animation.isPlaying == false )
		{
			m_eSeq = enmSeq.Ready;
		}
	}
	
	private void ReadyProc()
	{
		// Ready lasts exactly one frame before input is accepted.
		m_eSeq = enmSeq.Main;
	}
	
	/// <summary>
	/// checkFirstMode sets its flag on the first call, so help opens by itself only on the first
	/// visit and returns false on every later frame.
	/// </summary>
	private void MainProc()
	{
        // 初回起動なら
		if( SaveManager.checkFirstMode(SaveManager.enmMode.record) )
		{
			// ヘルプを出す
			PushHelp();
		}
	}

	private void ClickProc()
	{
		// The stored button type doubles as the index of the pressed button's object.
		int idx = (int)m_eButtonType;
        // クリック中の処理
		if( idx > -1 && idx < m_Buttons.Length )
		{
			TweenScale	scale = m_Buttons[idx].GetComponent<TweenScale>();
			// The state waits until the press tween on that button has finished, or until there is
			// no tween. Help skips the "out" animation, so FadeOutProc acts on the next frame.
			if( scale == null || scale.enabled == false )
			{
				if( m_eButtonType != enmButtonType.Help ) {
					// クリック終了
					animation.Play("out");
				}
				m_eSeq = enmSeq.FadeOut;
			}
		}
	}
	
	private void FadeOutProc()
	{
		// 退場アニメーション終了したら
		if( animation.isPlaying == false )
		{
			// 遷移
			setNextScene();
		}
	}
	
	private void HelpProc()
	{
		// Closing the help view (deactivating it) re-enables the buttons that CommonButtonProc
		// disabled and returns to Main.
		if( m_HelpView != null && m_HelpView.activeSelf == false )
		{
			// 終了
			foreach( GameObject buttonObj in m_Buttons ) {
	            UIButton uiButton = buttonObj.GetComponent<UIButton>();
	            if (uiButton != null)
	            {
	                uiButton.isEnabled = true;
	            }
			}
			m_eSeq = enmSeq.Main;
		}
	}
	
	/// <summary>
	/// FadeOutProc calls this on every frame once the animation has stopped. Help moves to the Help
	/// state, so it runs only once. For Back, the first call only activates m_Loading and the state
	/// stays FadeOut, so the title scene loads on the next call with the loading object already
	/// shown.
	/// </summary>
	private void	setNextScene()
	{
		switch( m_eButtonType )
		{
		case enmButtonType.Help:
			showHelp(HelpPageManager.enmType.Record); 
			m_eSeq = enmSeq.Help;
			break;
		
		case enmButtonType.Play:
			SceneManager.changeScene( SceneManager.enumScene.DOWNLOAD2 );
			break;
			
		case enmButtonType.Back:
			if( m_Loading.activeSelf == true )
			{
				SceneManager.changeScene( SceneManager.enumScene.TITLE );
			}
			else
			{
				m_Loading.SetActive( true );
			}
			break;
		}
	}
	
	
	/// <summary>
	/// Presses outside Main are ignored, so taps during fades, the click tween or the help view
	/// have no effect.
	/// </summary>
	private void CommonButtonProc( enmButtonType eBtnType )
	{
		if( m_eSeq == enmSeq.Main )
		{
			m_eSeq = enmSeq.Click;
			m_eButtonType = eBtnType;
			
		    foreach (GameObject buttonObj in m_Buttons)
			{
		        UIButton uiButton = buttonObj.GetComponent<UIButton>();
		        if (uiButton != null)
		        {
		            uiButton.isEnabled = false;
		        }
			}
			
			// SE鳴らす
            clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
		}
	}
	
	/// <summary>
	/// show is called before SettingHelpType on the same HelpPageManager.
	/// </summary>
	public void showHelp(HelpPageManager.enmType type)
	{
		m_HelpView.GetComponent<HelpPageManager>().show();
		m_HelpView.GetComponent<HelpPageManager>().SettingHelpType(type);
	}

	public void	PushHelp()
	{
		CommonButtonProc( enmButtonType	.Help );
	}
	
	public void	PushPlay()
	{
		CommonButtonProc( enmButtonType	.Play );
	}
	
	public void	PushBack()
	{
		CommonButtonProc( enmButtonType	.Back );
	}
}
