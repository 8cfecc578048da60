/*
 * Parent of the AR-style scenes: it passes the scene type to the top and live menus, shows a
 * loading overlay for a fixed number of frames, and runs an end sequence. When the end flag or the
 * live menu's MiniDollEnd is set, it fades out whichever menus are active and waits until both are
 * inactive. It then opens an end popup whose texts depend on the scene type. PushYes or PushNo
 * closes the popup; once Popup_out stops, Update deactivates this object or revives the live menu,
 * and Reset returns to Main. The remaining public members forward to the two menus.
 */
using UnityEngine;

/// <summary>
/// ARシーン親
/// </summary>
public class ArMenuTop : MonoBehaviour
{
	#region enumeration
	public enum enmSceneType
	{
		AR,
		MiniDoll,
		Stamp,
	}

	private enum enmSeq
	{
		Main,
		Select,
		End,
	};
	
	private enum enmFlag
	{
		Yes,
		No,
		Max,
	};

	#endregion
	#region variable
	/// <summary>
	/// Copied into both menus in Awake. It also picks the popup texts and what happens after the
	/// popup closes.
	/// </summary>
	public enmSceneType m_SceneType;
	//Arメニュー
	public ArMenuManager	m_ArMenuManager;
	//Arライブメニュー
	public ArLiveMenuManager	m_ArLiveMenuManager;
	//終了ポップアップ
	public GameObject m_Popup;
	public GameObject m_PopupMessage;
	public GameObject m_PopupButtonYes;
	public GameObject m_PopupButtonNo;
	//ローディング
	public GameObject	m_Loading;

	private enmSeq	m_eSeq;			//シーケンス
	private bool m_bEndFlag;		//終了フラグ
	/// <summary>
	/// Holds two entries indexed by enmFlag and is recreated by Reset. PushYes and PushNo each set
	/// one entry true and the other false.
	/// </summary>
	private bool[] m_bFlag;			//ポップアップフラグ
	/// <summary>
	/// Counts Update calls, not seconds.
	/// </summary>
	private float m_DrawTime;		// ロード演出中
	private bool m_bLoadingDone;		// ロード演出終了
	#endregion
	#region property

	/// <summary>
	/// 撮影送り.
	/// </summary>
	/// <value><c>true</c> if photo take; otherwise, <c>false</c>.</value>
	public bool PhotoTake {
		get {
			return m_ArLiveMenuManager.PhotoTake;
		}
	}
	/// <summary>
	/// ポーズ送り.
	/// </summary>
	/// <value><c>true</c> if photo mode; otherwise, <c>false</c>.</value>
	public bool PhotoMode {
		get {
			return m_ArLiveMenuManager.PhotoMode;
		}
	}
	/// <summary>
	/// ポーズ完了.
	/// </summary>
	/// <value><c>true</c> if photo complete; otherwise, <c>false</c>.</value>
	public bool PhotoComplete {
		get {
			return m_ArLiveMenuManager.PhotoComplete;
		}
		set
		{
			m_ArLiveMenuManager.PhotoComplete = value;
		}
	}
	/// <summary>
	/// シェア送り.
	/// </summary>
	/// <value><c>true</c> if photo share; otherwise, <c>false</c>.</value>
	public bool PhotoShare {
		get {
			return m_ArLiveMenuManager.PhotoShare;
		}
	}
	
	public bool Skip {
		get 
		{
			return m_ArLiveMenuManager.Skip;
		}
	}
	/// <summary>
	/// 終了フラグ
	/// </summary>
	/// <value><c>true</c> if end flag; otherwise, <c>false</c>.</value>
	public bool EndFlag {
		set 
		{
			m_bEndFlag = value;	
		}
	}

	/// <summary>
	/// 終了ポップアップYes
	/// </summary>
	/// <value><c>true</c> if end select yes; otherwise, <c>false</c>.</value>
	public bool EndSelectYes {
		get 
		{
			// The array is null until Reset first runs in Start, hence the guard.
			if (m_bFlag != null)
			{
				return m_bFlag[(int)enmFlag.Yes];
			}
			return false;
		}
	}
	
	/// <summary>
	/// 終了ポップアップNo
	/// </summary>
	/// <value><c>true</c> if end select no; otherwise, <c>false</c>.</value>
	public bool EndSelectNo {
		get 
		{
			if (m_bFlag != null)
			{
				return m_bFlag[(int)enmFlag.No];
			}
			return false;
		}
	}
	
	/// <summary>
	/// ローディング表示
	/// </summary>
	/// <value><c>true</c> if now loading; otherwise, <c>false</c>.</value>
	public bool NowLoading {
		get{ return m_Loading.activeSelf; }
		set{
			m_Loading.SetActive( value );
		}
	}
	#endregion
	#region UnityEvents

	/// <summary>
	/// オブジェクトアタッチ時の初期化.
	/// </summary>
	void Awake()
	{
		// Setting this in Awake lets ArMenuManager.Start, which picks its guide sprite from
		// SceneType, see the right value.
		m_ArMenuManager.SceneType = m_SceneType;
		m_ArLiveMenuManager.SceneType = m_SceneType;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	void Start()
	{
		NowLoading = true;
		Reset();
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	void Update ()
	{
		if (!m_bLoadingDone)
		{
			// The count is per frame, so the overlay lasts 22 frames at any frame rate. Frames 1
			// to 21 raise it to 21, and frame 22 sees 21 > 20 and hides the overlay.
			if (m_DrawTime > 20)
			{
				NowLoading = false;
				m_bLoadingDone = true;
			}
			else
			{
				++m_DrawTime;
			}
		}

		//消すフラグが来たら
		if (m_eSeq == enmSeq.Main)
		{
			// Each active menu gets out_fade and End. For ArMenuManager, End makes IsExec true, so
			// it stops taking input.
			if (m_bEndFlag || m_ArLiveMenuManager.MiniDollEnd)
			{
				if (m_ArMenuManager.gameObject.activeSelf)
				{
					m_ArMenuManager.animation.Play("out_fade");
					m_ArMenuManager.End = true;
				}
				if (m_ArLiveMenuManager.gameObject.activeSelf)
				{
					m_ArLiveMenuManager.animation.Play("out_fade");
					m_ArLiveMenuManager.End = true;
				}
				m_eSeq = enmSeq.Select;
			}
		}
		else if (m_eSeq == enmSeq.Select)
		{
			// bEnd turns false on any frame where a menu was still active at the check. The popup
			// therefore opens at the earliest on the frame after both menus are inactive.
			bool bEnd = true;
			if (m_ArMenuManager.gameObject.activeSelf)
			{
				if (!m_ArMenuManager.animation.isPlaying)
				{
					m_ArMenuManager.gameObject.SetActive(false);
				}
				bEnd = false;
			}
			
			if (m_ArLiveMenuManager.gameObject.activeSelf)
			{
				if (!m_ArLiveMenuManager.animation.isPlaying)
				{
					m_ArLiveMenuManager.gameObject.SetActive(false);
				}
				bEnd = false;
			}
			
			// The activeSelf check keeps this block from running again on every frame while the
			// popup is open.
			if (bEnd && !m_Popup.activeSelf)
			{
				m_Popup.animation.Play("Popup_in");
				if (clsSingleton<soundManager>.Instance)
				{
					clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.MsgWindow);
				}
				m_Popup.SetActive(true);
				
				var pcTexAR = m_PopupMessage.transform.FindChild("tex_01");
				var pcTexMiniDoll = m_PopupMessage.transform.FindChild("tex_02");
				var pcTexStamp = m_PopupMessage.transform.FindChild("tex_03");
				
				var pcButtonYesAR = m_PopupButtonYes.transform.FindChild("txt_encore");
				var pcButtonYesStamp = m_PopupButtonYes.transform.FindChild("txt_yes");
				var pcButtonNoMiniDoll = m_PopupButtonNo.transform.FindChild("txt_end");
				var pcButtonNoStamp = m_PopupButtonNo.transform.FindChild("txt_no");
				
				// AR and Stamp share the encore and end button labels and differ only in message
				// text. MiniDoll uses the yes and no labels.
				if (m_SceneType == enmSceneType.AR)
				{
					pcTexStamp.gameObject.SetActive( false );
					pcTexAR.gameObject.SetActive( true );
					pcTexMiniDoll.gameObject.SetActive( false );
					pcButtonYesAR.gameObject.SetActive( true );
					pcButtonYesStamp.gameObject.SetActive( false );
					pcButtonNoMiniDoll.gameObject.SetActive( true );
					pcButtonNoStamp.gameObject.SetActive( false );
				}
				else if (m_SceneType == enmSceneType.MiniDoll)
				{
					pcTexStamp.gameObject.SetActive( false );
					pcTexAR.gameObject.SetActive( false );
					pcTexMiniDoll.gameObject.SetActive( true );
					pcButtonYesAR.gameObject.SetActive( false );
					pcButtonYesStamp.gameObject.SetActive( true );
					pcButtonNoMiniDoll.gameObject.SetActive( false );
					pcButtonNoStamp.gameObject.SetActive( true );
				}
				else if (m_SceneType == enmSceneType.Stamp)
				{
					pcTexStamp.gameObject.SetActive( true );
					pcTexAR.gameObject.SetActive( false );
					pcTexMiniDoll.gameObject.SetActive( false );
					pcButtonYesAR.gameObject.SetActive( true );
					pcButtonYesStamp.gameObject.SetActive( false );
					pcButtonNoMiniDoll.gameObject.SetActive( true );
					pcButtonNoStamp.gameObject.SetActive( false );
				}
			}
		}
		else
		{
			// Reached only through PushYes or PushNo, which set End. It waits for Popup_out to
			// finish.
			if (!m_Popup.animation.isPlaying)
			{
				// AR and Stamp close whichever button was pressed. For MiniDoll, No instead
				// reopens the live menu through RevivalPopup.
				if (m_SceneType == enmSceneType.AR)
				{
					gameObject.SetActive(false);
				}
				else if (m_SceneType == enmSceneType.MiniDoll)
				{
					if (EndSelectYes)
					{
						gameObject.SetActive(false);
					}
					else if (EndSelectNo)
					{
						m_ArLiveMenuManager.gameObject.SetActive(true);
						m_ArLiveMenuManager.RevivalPopup();
						if (clsSingleton<soundManager>.Instance)
						{
							clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.MsgWindow);
						}
					}
				}
				else if (m_SceneType == enmSceneType.Stamp)
				{
					gameObject.SetActive(false);
				}
				// Reset hides the popup, clears both choice flags and the end flag, and returns to
				// Main, so the next end sequence starts fresh.
				Reset();
			}
		}
	}
	#endregion
	#region Action
	/// <summary>
	/// 再スタート用
	/// </summary>
	private void Reset()
	{
		m_eSeq = enmSeq.Main;
		m_bEndFlag = false;
		// The length comes from Max, so a flag added before Max grows the array automatically.
		m_bFlag = new bool[(int)enmFlag.Max];
		for (int nCnt = 0; nCnt < m_bFlag.Length;++nCnt )
		{
			m_bFlag[nCnt] = false;
		}
		m_Popup.SetActive(false);
	}

	/// <summary>
	/// 撮影する押下(外部)
	/// </summary>
	/// <param name='bBuy'>
	/// true.シールを買いに行く false.シールを買った後カメラ復元から
	/// </param>
	public bool Recognize(bool bBuy = true)
	{
		return m_ArMenuManager.Recognize(bBuy);
	}

	/// <summary>
	/// シール長いこと認識してないコールバック
	/// </summary>
	/// <returns></returns>
	public bool ShortLost()
	{
		return m_ArLiveMenuManager.ShortLost();
	}

	/// <summary>
	/// 実行中
	/// </summary>
	public bool IsExec()
	{
		// The top menu takes precedence. With neither menu active, the scene is reported idle.
		if (m_ArMenuManager.gameObject.activeSelf)
		{
			return m_ArMenuManager.IsExec;
		}
		else if (m_ArLiveMenuManager.gameObject.activeSelf)
		{
			return m_ArLiveMenuManager.IsExec;
		}
		return false;
	}
	
	/// <summary>
	/// モード変更(3Dを3D状態にしておいてボタン表示関連とか)
	/// </summary>
	/// <param name="eLiveType"></param>
	public void SetLiveMode(ArLiveMenuManager.enmLiveType eLiveType)
	{
		m_ArLiveMenuManager.SetLiveType(eLiveType);
	}

	/// <summary>
	/// UIモード変更
	/// </summary>
	/// <param name="eSceneType"></param>
	public void SetSceneType(ArLiveMenuManager.enmSceneUIType eSceneType)
	{
		m_ArLiveMenuManager.SetSceneType(eSceneType);
	}

	/// <summary>
	/// 続ける押下.
	/// </summary>
	public void Encore()
	{
		// Reactivates this object, which the end sequence may have turned off, and returns to Main
		// without calling Reset.
		gameObject.SetActive(true);
		m_ArLiveMenuManager.Encore();
		m_eSeq = enmSeq.Main;
	}
	/// <summary>
	/// 使い終わる押下.
	/// </summary>
	public void PushYes()
	{
		// Records the choice and starts Popup_out. Update's End branch acts on the choice only
		// after that clip stops.
		m_bFlag[(int)enmFlag.Yes] = true;
		m_bFlag[(int)enmFlag.No] = false;
		m_Popup.animation.Play("Popup_out");
		if (clsSingleton<soundManager>.Instance)
		{
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
		}
		m_eSeq = enmSeq.End;
		
	}
	/// <summary>
	/// ちがうミニドールをもらいにいくのボタン(ミニドールのみ).
	/// </summary>
	public void PushNo()
	{
		m_bFlag[(int)enmFlag.Yes] = false;
		m_bFlag[(int)enmFlag.No] = true;
		m_Popup.animation.Play("Popup_out");
		if (clsSingleton<soundManager>.Instance)
		{
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
		}
		m_eSeq = enmSeq.End;
		
	}

	/// <summary>
	/// フェードイン演出開始
	/// </summary>
	public void FadeInStart()
	{
		m_ArMenuManager.FadeInStart();
	}
	
	/// <summary>
	/// フェードアウト演出開始
	/// </summary>
	public void FadeOutStart()
	{
		m_ArMenuManager.FadeOutStart();
	}
	
	/// <summary>
	/// アニメーションスピード設定
	/// </summary>
	/// <param name="speed"></param>
	public void SetAnimationSpeed(float speed)
	{
		m_ArMenuManager.SetAnimationSpeed(speed);
	}
	
	/// <summary>
	/// アニメーション時間設定
	/// </summary>
	/// <param name="time"></param>
	public void SetAniamtionTime(float time)
	{
		m_ArMenuManager.SetAniamtionTime(time);
	}
	#endregion
}
