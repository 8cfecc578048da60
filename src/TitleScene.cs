using UnityEngine;

/// <summary>
/// タイトルシーン
/// </summary>
public class TitleScene : MonoBehaviour {

	/// <summary>
	/// タイトルシーンシーケンス
	/// </summary>
	private enum enmSeq
	{
		FadeIn = 0,				// フェードイン
		Ready,					// 準備
		Main,					// メイン
		Click,					// クリック時
		FadeOut,				// フェードアウト
		Help,					// ヘルプ表示
	};
	
	/// <summary>
	/// ボタン種類
	/// </summary>
	private enum enmButtonType
	{
		ArLive = 0,				// ARライブ
		MiniatureDoll,			// ミニチュアドール
		Credit,					// スタッフロール
		Record,					// 記録
		Help,					// ヘルプ表示
	};
	
	/// <summary>
	/// 各種帯ボタン
	/// </summary>
	public GameObject[] m_Buttons;

	/// <summary>
	/// ヘルプ表示
	/// </summary>
	public GameObject m_HelpView;

	/// <summary>
	/// ローディングビュー
	/// </summary>
	public GameObject m_Loading;
	
	/// <summary>
	/// 現在のシーケンス
	/// </summary>
	private enmSeq m_eSeq;

	/// <summary>
	/// クリックされたボタンの種類
	/// </summary>
	private enmButtonType m_eButtonType;
	
	/// <summary>
	/// 初期化（開始時に呼ばれる）
	/// </summary>
	void Start ()
	{
		{
			GameObject newObj = GameObject.Find("new");
			if(newObj != null)
			{
				newObj.SetActive(false);
			}
		}

		// フェードアニメーションを再生
		if(SceneManager.PrevScene == SceneManager.enumScene.FIRST_START){
			animation.Play("title_in");
		}else{
			animation.Play("in");
		}

		if(!clsSingleton<soundManager>.Instance.isPlayBGM())
		{
			clsSingleton<soundManager>.Instance.setBGM((int)soundManager.enmWave.Bgm_Map_0);
		}
		
		return;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
		switch(m_eSeq)
		{
			//フェードイン
		case enmSeq.FadeIn :
			FadeInProc();
			break;
		//準備
		case enmSeq.Ready :
			ReadyProc();
			break;
		//メイン
		case enmSeq.Main :
			MainProc();
			break;
		//クリック時
		case enmSeq.Click :
			ClickProc();
			break;
		//フェードアウト
		case enmSeq.FadeOut :
			FadeOutProc();
			break;
		//ヘルプを見る
		case enmSeq.Help :
			HelpProc();
			break;
		}
	}

	/// <summary>
	/// フェードイン処理
	/// </summary>
	void FadeInProc()
	{
		//再生が終わってたら
		if(!animation.isPlaying)
		{
			//シーケンスを「準備」に変更
			m_eSeq = enmSeq.Ready;
		}
	}

	/// <summary>
	/// 準備
	/// </summary>
	void ReadyProc()
	{
		m_eSeq = enmSeq.Main;
	}
	
	/// <summary>
	/// メイン処理
	/// </summary>
	void MainProc()
	{
		if(SaveManager.checkFirstMode(SaveManager.enmMode.title))
		{
			PushHelp();
		}
	}
	
	/// <summary>
	/// クリックされた時の処理
	/// </summary>
	void ClickProc()
	{
		if(m_eButtonType >= 0 && (int)m_eButtonType < m_Buttons.Length)
		{
			//次のシーンに影響しない場合のみ閉じるUI再生
			TweenScale scale = m_Buttons[(int)m_eButtonType].GetComponent<TweenScale>();
			if(!scale || !scale.enabled)
			{
				if(m_eButtonType != enmButtonType.Help){
					animation.Play("title_out");
				}
				
				//アニメーションの再生が終わったらシーケンスをFadeOutに変更
				m_eSeq = enmSeq.FadeOut;
			}
		}
	}
	
	/// <summary>
	/// フェードアウト処理
	/// </summary>
	void FadeOutProc()
	{
		//アニメーションの再生が終わり次第、遷移したい
		if(!animation.isPlaying)
		{
			setNextScene();
		}
	}

	/// <summary>
	/// ヘルプ畫面処理
	/// </summary>
	void HelpProc()
	{
		if(m_HelpView && !m_HelpView.activeSelf)
		{
			// ボタンを利用可能にして
			foreach(GameObject buttonObj in m_Buttons){
				UIButton uiButton = buttonObj.GetComponent<UIButton>();
				if(uiButton){
					uiButton.isEnabled = true;
				}
			}

			// メインへ移行
			m_eSeq = enmSeq.Main;
		}
	}

	/// <summary>
	/// それぞれの次のシーンへ遷移させる
	/// </summary>
	void setNextScene()
	{
		switch(m_eButtonType)
		{
		case enmButtonType.Help :
			// ヘルプ表示
			showHelp(HelpPageManager.enmType.Title);
			m_eSeq = enmSeq.Help;
			break;
		//ARライブ
		case enmButtonType.ArLive :
			//バナーの表示ロード
			if(m_Loading.activeSelf){
				SceneManager.changeScene(SceneManager.enumScene.AR);
			}else{
				m_Loading.SetActive(true);
			}
			break;
		//ミニチュアドール
		case enmButtonType.MiniatureDoll :
			//バナーの表示ロード
			if(m_Loading.activeSelf){
			SceneManager.changeScene(SceneManager.enumScene.MINI_DOLL);
			}else{
				m_Loading.SetActive(true);
			}
			break;
		//記録
		case enmButtonType.Record :
			//バナーの表示ロード
			if(m_Loading.activeSelf){
				SceneManager.changeScene(SceneManager.enumScene.RECORD);
			}else{
				m_Loading.SetActive(true);
			}
			break;
		//スタッフクレジット
		case enmButtonType.Credit :
			//バナーの表示ロード
			if(m_Loading.activeSelf){
				SceneManager.changeScene(SceneManager.enumScene.CREDIT);
			}else{
				m_Loading.SetActive(true);
			}
			break;
		}
	}
	
	/// <summary>
	/// 各ボタンの共通処理
	/// </summary>
	/// <param name="eBtnType">ボタンの種類</param>
	void CommonButtonProc(enmButtonType eBtnType)
	{
		if(m_eSeq == enmSeq.Main)
		{
			//シーケンスをクリックされた時の処理に変更
			m_eSeq = enmSeq.Click;
			m_eButtonType = eBtnType;

			//全ボタンを利用不可
			foreach(GameObject buttonObj in m_Buttons){
				UIButton uiButton = buttonObj.GetComponent<UIButton>();
				if(uiButton){
					uiButton.isEnabled = false;
				}
			}
			
			//決定音の再生
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
		}
	}
	
	/// <summary>
	/// ヘルプ表示
	/// </summary>
	public void showHelp(HelpPageManager.enmType type)
	{
		//ヘルプ表示
		m_HelpView.GetComponent<HelpPageManager>().show();
		//タグによってヘルプ切り替え
		m_HelpView.GetComponent<HelpPageManager>().SettingHelpType(type);
	}

	/// <summary>
	/// ヘルプボタン押下
	/// </summary>
	public void PushHelp()
	{
		CommonButtonProc(enmButtonType.Help);
	}

	/// <summary>
	/// ARライブ押下
	/// </summary>
	public void PushArLive()
	{
		CommonButtonProc(enmButtonType.ArLive);
	}
	
	/// <summary>
	/// ミニチュアドール押下
	/// </summary>
	public void PushMiniatureDoll()
	{
		CommonButtonProc(enmButtonType.MiniatureDoll);
	}

	/// <summary>
	/// 記録押下
	/// </summary>
	public void PushRecord()
	{
		CommonButtonProc(enmButtonType.Record);
	}

	/// <summary>
	/// 公式サイト押下
	/// </summary>
	public void PushOfficialSite()
	{
		CommonButtonProc(enmButtonType.Credit);
	}
}
