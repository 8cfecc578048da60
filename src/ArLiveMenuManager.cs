/*
 * Runs an AR live overlay menu as a per-frame state machine. Update dispatches on the current
 * sequence, and each sequence handler moves through In (wait for the fade and button animations to
 * finish), Wait (poll flags set by button handlers and by live-type changes) and Out (wait for
 * outgoing animations, then pick the next sequence). The public Push methods, called from buttons,
 * mostly just set or toggle flags, and the handlers act on them on a later frame. When tracking is
 * lost, ShortLost fades the menu out, ChangeShortLost stores the sequence and hides the object,
 * and Recognize later resumes that sequence from In. The m_Buttons array is indexed by the button
 * enum, so its order in the inspector must match it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ar追従シーン用マネージャ.
/// </summary>
public class ArLiveMenuManager : MonoBehaviour
{
	/// <summary>
	/// シーケンス.
	/// </summary>
	private enum enmSeq {
		/// <summary>
		/// Update has no case for Lost or End, so no per-frame handler runs in those two sequences.
		/// </summary>
		Comment,	//!< コメント.
		Live,		//!< ライブ中.
		Last,		//!< Last.
		Photo,		//!< 写真選択.
		Share,		//!< シェア選択.
		Lost,		//!< 認識ロスト.
		End,		//!< EDコメント.
	}

	/// <summary>
	/// 状態.
	/// </summary>
	private enum enmState {
		/// <summary>
		/// Each sequence moves In, then Wait, then Out, and the next sequence always starts again
		/// at In.
		/// </summary>
		In,		//!< イン.
		Wait,	//!< 待機.
		Out,	//!< アウト.
	}

	/// <summary>
	/// ボタンタイプ.
	/// </summary>
	private enum enmButtonType {
		/// <summary>
		/// Values are indexes into m_Buttons: Skip is 0 and End is 5, so the array needs at least
		/// six entries.
		/// </summary>
		Invalid = -1,
		Skip,			//!< スキップ.
		PhotoStart,		//!< 写真スタート.
		Photo,			//!< 写真.
		PhotoEnd,		//!< 写真終了.
		Sign,			//!< サイン.
		End,			//!< 終了
	}

	/// <summary>
	/// ライブタイプ.
	/// </summary>
	public enum enmLiveType {
		/// <summary>
		/// Set from outside through SetLiveType, and each value ends one Wait step: Live ends
		/// Comment, Last ends Live, and End ends Last.
		/// </summary>
		Invalid = -1,
		Comment,	//!< コメント.
		Live,		//!< ライブ.
		Last,		//!< Last
		End,        //!< End.
	}

	/// <summary>
	/// シーンごとUIタイプ.
	/// </summary>
	public enum enmSceneUIType{
		/// <summary>
		/// Used as an index into m_SignList, so that list needs an entry for every value that
		/// SetSceneType may receive.
		/// </summary>
		Scene_1,
		Scene_2,
		Scene_3,
		Scene_4,
		Scene_5,
		Scene_6,
		Scene_7,
	}

	public ArMenuManager m_ArMenuManager;	//!< Ar追従シーンマネージャ.
	public Camera m_Camera;					//!< カメラオブジェクト.
	public GameObject[] m_Buttons;			//!< ボタン.
	public GameObject m_SongName;			//!< 曲名.
	public GameObject m_PopupPhoto;			//!< フォトポップアップ.
	public GameObject m_Logo;				//!< ロゴ.
	public List<GameObject> m_SignList;		//!< サインリスト.

	private ArMenuTop.enmSceneType m_eSceneType = ArMenuTop.enmSceneType.AR;			//!< シーンの種類.
	private enmSeq m_eSeq = enmSeq.Lost;		//!< シーケンス.
	/// <summary>
	/// Sequence to resume on the next Recognize. It starts at Comment, so the first recognition
	/// opens with the comment sequence.
	/// </summary>
	private enmSeq m_eLostSeq = enmSeq.Comment;//!<ロスト時のシーケンス.
	private enmState m_eState = enmState.In;	//!< 状態.
	private enmLiveType m_eLiveType = enmLiveType.Invalid;//!< ライブタイプ.
	private enmSceneUIType m_eSceneUIType;						//!<シーンタイプ.
	private bool m_bPhotoMode = false; //!< 写真モードフラグ.
	private bool m_bPhotoTake = false; //!< 写真撮影中フラグ.
	private bool m_bPhotoComplete = false;//!<写真完成フラグ.
	private bool m_bPhotoShare = false;	//!< 写真共有フラグ.
	/// <summary>
	/// Starts true, so no Wait step reacts to live-type changes until Recognize clears it.
	/// </summary>
	private bool m_bLostFlag = true;	//!< ロストフラグ.
	private bool m_bSignFlag = false;	//!< サインフラグ.
	private bool m_bSkip = false;		//!< スキップフラグ.
	/// <summary>
	/// Set on each Recognize and decides whether the PhotoStart button is shown and enabled.
	/// </summary>
	private bool m_bBuy = false;		//!< 購入フラグ.

	/// <summary>
	/// Set by PushEnd and cleared by RevivalPopup and Reset.
	/// </summary>
	private bool m_bMiniDollEnd = false;//!< ミニドールENDボタン.

    public ArMenuTop.enmSceneType SceneType
    {
        get { return m_eSceneType; }
        set { m_eSceneType = value; }
    }
	public bool PhotoTake { get { return m_bPhotoTake; } }
	/// <summary>
	/// Unlike the field m_bPhotoMode, this is true only while the photo sequence sits in Wait.
	/// </summary>
	public bool PhotoMode { get { return ((m_eState == enmState.Wait) && (m_eSeq == enmSeq.Photo)); } }
	public bool PhotoComplete {
		get { return m_bPhotoComplete; }
		set { m_bPhotoComplete = value; }
	}
	/// <summary>
	/// False only while waiting in Comment, Live, Last or End. For example, Wait in Photo or any In
	/// or Out state returns true.
	/// </summary>
	public bool IsExec {
		get {
			bool bRet = true;
			if(m_eState == enmState.Wait) {
				switch(m_eSeq){
				case enmSeq.Comment: 	//!< コメント.
				case enmSeq.Live: 	//!< ライブ中.
				case enmSeq.Last: 	//!< ラスト.
				case enmSeq.End:   //!< エンド.
				    {bRet = false;break;}
				}
			}
			return bRet;
		}
	}
	/// <summary>
	/// Reading clears the flag, so the value is true exactly once after each PushShareYes.
	/// </summary>
	public bool PhotoShare {
		get {
			bool bRet = m_bPhotoShare;
			m_bPhotoShare = false;
			return bRet;
		}
	}
	/// <summary>
	/// Read-once like PhotoShare. The handlers also clear it when they leave Wait, so a skip
	/// pressed earlier is not carried into the next sequence.
	/// </summary>
	public bool Skip {
		get {
			bool bRet = m_bSkip;
			m_bSkip = false;
			return bRet;
		}
	}
	public bool LostFlag {
		get { return m_bLostFlag; }
		set { m_bLostFlag = value; }
	}
	public bool End {
		// Assigning false does nothing, and the state is left as it is.
		set { if(value) m_eSeq = enmSeq.End; }
	}
    public bool MiniDollEnd
    {
        get { return m_bMiniDollEnd; }
    }
	
	/// <summary>
	/// Clears the sequence and all flags, but leaves the scene type, the sign UI type and the UI
	/// objects untouched.
	/// </summary>
	private void Reset() {
		// シーケンスリセット.
		m_eSeq = enmSeq.Lost;
		m_eLostSeq = enmSeq.Comment;
		m_eState = enmState.In;
		m_eLiveType = enmLiveType.Invalid;
		m_bLostFlag = true;
        m_bPhotoMode = false;
        m_bPhotoTake = false;
        m_bPhotoComplete = false;
		m_bPhotoShare = false;
		m_bSignFlag = false;
		m_bSkip = false;
		m_bBuy = false;
        m_bMiniDollEnd = false;
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start()
	{
		// Encore also calls Start, so every step here must be safe to run again.
		Reset();
		
		UIWidget widget = GetComponent<UIWidget>();
		if(widget) widget.alpha = 0.0f;
		
		m_SongName.SetActive(false);
		m_PopupPhoto.SetActive(false);
		m_Logo.SetActive(false);
		foreach(GameObject obj in m_Buttons){
			obj.SetActive(false);
		}

		//シーンに合わせて各ボタンの表示切り替え
		if(m_eSceneType == ArMenuTop.enmSceneType.AR) {
			m_Buttons[(int)enmButtonType.Skip].SetActive(true);
			m_Buttons[(int)enmButtonType.End].SetActive(false);
		}else if(m_eSceneType == ArMenuTop.enmSceneType.MiniDoll){
			m_Buttons[(int)enmButtonType.Skip].SetActive(false);
			m_Buttons[(int)enmButtonType.End].SetActive(false);
		}else if(m_eSceneType == ArMenuTop.enmSceneType.Stamp){
			m_Buttons[(int)enmButtonType.Skip].SetActive(false);
			m_Buttons[(int)enmButtonType.End].SetActive(false);
		}

		// Reset left the live type at Invalid, so this sets Comment as the starting type.
		SetLiveType(enmLiveType.Comment);
		EnableSign(m_bSignFlag, false);
	
		// Starts hidden. Recognize activates the object again once tracking succeeds.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		switch(m_eSeq)
		{
		case enmSeq.Comment:	{ CommentProc();	break; }
		case enmSeq.Live:		{ LiveProc();		break; }
		case enmSeq.Last:		{ LastProc();		break; }
		case enmSeq.Photo:		{ PhotoProc();		break; }
		case enmSeq.Share:		{ ShareProc();		break; }
		}
	}
	/// <summary>
	/// コメントの処理.
	/// </summary>
	private void CommentProc()
	{
		if(m_eState == enmState.In){
			// Moves on only when the menu's own fade and every button animation have stopped.
			if(!animation.isPlaying && !IsAnimations(m_Buttons)){
				m_eState = enmState.Wait;
			}
		}else if(m_eState == enmState.Wait){
			// Waits until the live type reaches Live while tracking is held.
			if(!m_bLostFlag)
			{
				if(m_eLiveType == enmLiveType.Live){
					m_eState = enmState.Out;
					m_bSkip = false;
				}
			}
		}else{
			// After a ShortLost, this waits for out_fade to finish and then parks the menu.
			// Otherwise, once the buttons stop animating, it shows the next set of buttons and
			// switches to Live.
			if(m_bLostFlag){
				if(!animation.isPlaying) ChangeShortLost();
			}else if(!IsAnimations(m_Buttons)){
				if(m_eSceneType == ArMenuTop.enmSceneType.MiniDoll){
					m_Buttons[(int)enmButtonType.End].SetActive(true);
					m_Buttons[(int)enmButtonType.End].animation.Play("AR_LD_Button_end_in");
					m_Buttons[(int)enmButtonType.End].GetComponent<UIButton>().isEnabled = true;
				}else if(m_eSceneType == ArMenuTop.enmSceneType.AR){
				}else if(m_eSceneType == ArMenuTop.enmSceneType.Stamp){
					m_Buttons[(int)enmButtonType.End].SetActive(true);
					m_Buttons[(int)enmButtonType.End].animation.Play("AR_LD_Button_end_in");
					m_Buttons[(int)enmButtonType.End].GetComponent<UIButton>().isEnabled = true;
				}


				// Stamp never gets the camera button, even when bought.
				if(m_bBuy && m_eSceneType != ArMenuTop.enmSceneType.Stamp){
					m_Buttons[(int)enmButtonType.PhotoStart].SetActive(true);
					m_Buttons[(int)enmButtonType.PhotoStart].animation.Play("AR_LD_Button_camera_in");
				}else{
					m_Buttons[(int)enmButtonType.PhotoStart].SetActive(false);
				}

				m_eSeq = enmSeq.Live;
				m_eState = enmState.In;
			}
		}
	}
	
	/// <summary>
	/// ライブ中の処理.
	/// </summary>
	private void LiveProc()
	{
		if(m_eState == enmState.In){
			if(!animation.isPlaying && !IsAnimations(m_Buttons)){
				// The camera button becomes tappable only once the in animations are done.
				if(m_bBuy){
					m_Buttons[(int)enmButtonType.PhotoStart].GetComponent<UIButton>().isEnabled = true;
				}
				m_eState = enmState.Wait;
			}
		}else if(m_eState == enmState.Wait){
			if(!m_bLostFlag){
				// Reaching Last takes priority over a pending photo request and closes the camera
				// button without entering photo mode.
				if(m_eLiveType == enmLiveType.Last){
					if(m_bBuy){
						m_Buttons[(int)enmButtonType.PhotoStart].animation.Play("AR_LD_Button_camera_out");
					}
					m_eState = enmState.Out;
					m_bSkip = false;
				}else if(m_bPhotoMode){
					if(m_bBuy){
						m_Buttons[(int)enmButtonType.PhotoStart].animation.Play("AR_LD_Button_camera_out");
						m_Buttons[(int)enmButtonType.PhotoStart].GetComponent<UIButton>().isEnabled = false;
					}
					if(m_eSceneType == ArMenuTop.enmSceneType.AR){
						m_Buttons[(int)enmButtonType.Skip].animation.Play("AR_LD_Button_skip_out");
						m_Buttons[(int)enmButtonType.Skip].GetComponent<UIButton>().isEnabled = false;
					}else if(m_eSceneType == ArMenuTop.enmSceneType.MiniDoll){
						m_Buttons[(int)enmButtonType.End].animation.Play("AR_LD_Button_end_out");
						m_Buttons[(int)enmButtonType.End].GetComponent<UIButton>().isEnabled = false;
					}else if(m_eSceneType == ArMenuTop.enmSceneType.Stamp){
						m_Buttons[(int)enmButtonType.End].animation.Play("AR_LD_Button_skip_out");
						m_Buttons[(int)enmButtonType.End].GetComponent<UIButton>().isEnabled = false;
					}
					m_eState = enmState.Out;
				}
			}
		}else{
			if(m_bLostFlag){
				if(!animation.isPlaying) ChangeShortLost();
			}else if(!IsAnimations(m_Buttons)){
				// The Out step chooses the next sequence: Last if the live type reached it,
				// otherwise the photo UI with the sign turned off.
				if(m_eLiveType == enmLiveType.Last){
					m_eSeq = enmSeq.Last;
					m_eState = enmState.In;
				}else{
					m_Buttons[(int)enmButtonType.Photo].SetActive(true);
					m_Buttons[(int)enmButtonType.PhotoEnd].SetActive(true);
					m_Buttons[(int)enmButtonType.Sign].SetActive(true);
					m_Buttons[(int)enmButtonType.Photo].animation.Play("AR_LD_Button_Photo_in");
					m_Buttons[(int)enmButtonType.PhotoEnd].animation.Play("AR_LD_Button_back_in");
					m_Buttons[(int)enmButtonType.Sign].animation.Play("AR_LD_Button_sign_in");
					m_Buttons[(int)enmButtonType.Photo].GetComponent<UIButton>().isEnabled = true;
					m_Buttons[(int)enmButtonType.PhotoEnd].GetComponent<UIButton>().isEnabled = true;
					m_Buttons[(int)enmButtonType.Sign].GetComponent<UIButton>().isEnabled = true;
					m_bSignFlag = false;
					// Called without animation, so every sign sprite drops to alpha 0 each time
					// the photo UI opens.
					EnableSign(m_bSignFlag, false);
					m_eSeq = enmSeq.Photo;
					m_eState = enmState.In;
				}
			}
		}
	}

	/// <summary>
	/// ラスト処理.
	/// </summary>
	private void LastProc()
	{
		if(m_eSceneType == ArMenuTop.enmSceneType.AR){
			UISprite songNameSprite = m_SongName.GetComponent<UISprite>();
			// The song name fades out only while it is fully opaque, so the clip is not restarted
			// once its alpha has started to fall.
			if(songNameSprite && songNameSprite.alpha >= 1.0f){
				m_SongName.animation.Play ("AR_LD_songname_out");
			}
		}
		if(m_eState == enmState.In){
			if(!animation.isPlaying && !IsAnimations(m_Buttons)){
				m_eState = enmState.Wait;
			}
		}else if(m_eState == enmState.Wait){
			if(!m_bLostFlag){
				// The Skip button animates out here for every scene type, not only AR.
				if(m_eLiveType == enmLiveType.End){
					m_Buttons[(int)enmButtonType.Skip].animation.Play("AR_LD_Button_skip_out");
					m_eState = enmState.Out;
					m_bSkip = false;
				}
			}
		}else{
			if(m_bLostFlag){
				if(!animation.isPlaying) ChangeShortLost();
			}else if(!IsAnimations(m_Buttons)){
				m_eSeq = enmSeq.End;
				m_eState = enmState.In;
			}
		}
	}

	/// <summary>
	/// 写真選択中の処理.
	/// </summary>
	private void PhotoProc()
	{
		if(m_eState == enmState.In){
			if(!animation.isPlaying && !IsAnimations(m_Buttons)){
				m_Buttons[(int)enmButtonType.PhotoStart].SetActive(false);
                if (m_eSceneType == ArMenuTop.enmSceneType.AR)
                {
                    m_Buttons[(int)enmButtonType.Skip].SetActive(false);
                }else if(m_eSceneType == ArMenuTop.enmSceneType.MiniDoll){
                    m_Buttons[(int)enmButtonType.End].SetActive(false);
                }else if(m_eSceneType == ArMenuTop.enmSceneType.Stamp){
                    m_Buttons[(int)enmButtonType.End].SetActive(false);
                }
				m_eState = enmState.Wait;
			}
		}else if(m_eState == enmState.Wait){
			if(!m_bLostFlag){
				// While a photo is being taken, this waits for PhotoComplete, set from outside,
				// then hides the logo and adds the UIMenu layer back to the camera mask.
				if(PhotoTake){
                    if (PhotoComplete)
                    {
                        m_Logo.SetActive(false);
                        m_Camera.cullingMask |= (1 << LayerMask.NameToLayer("UIMenu"));
                        m_eState = enmState.Out;
                    }
				}else if(!m_bPhotoMode || m_eLiveType == enmLiveType.Last){
					m_Buttons[(int)enmButtonType.Photo].animation.Play("AR_LD_Button_Photo_out");
					m_Buttons[(int)enmButtonType.PhotoEnd].animation.Play("AR_LD_Button_back_out");
					m_Buttons[(int)enmButtonType.Sign].animation.Play("AR_LD_Button_sign_out");
					m_Buttons[(int)enmButtonType.Photo].GetComponent<UIButton>().isEnabled = false;
					m_Buttons[(int)enmButtonType.PhotoEnd].GetComponent<UIButton>().isEnabled = false;
					m_Buttons[ (int)enmButtonType.Sign ].GetComponent<UIButton>().isEnabled = false;
					// The sign is faded out only if it is currently shown.
					if(m_bSignFlag){
						m_bSignFlag = false;
						EnableSign(m_bSignFlag, true);
					}
					m_eState = enmState.Out;
				}
			}
		}else{
			if(m_bLostFlag){
				if(!animation.isPlaying) ChangeShortLost();
			}else if(!IsAnimations(m_Buttons)){
				// A finished photo opens the share popup. Otherwise the menu returns to Live,
				// where a live type already at Last sends it straight on to the Last sequence.
				if(PhotoComplete){
					m_PopupPhoto.SetActive(true);
					m_PopupPhoto.animation.Play("Popup_photo_in");
					if(clsSingleton<soundManager>.Instance) clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.MsgWindow);
					m_eSeq = enmSeq.Share;
				}else{
					// The camera button is not offered again once the live has reached Last.
					if(m_eLiveType != enmLiveType.Last){
						m_Buttons[(int)enmButtonType.PhotoStart].SetActive(true);
						m_Buttons[(int)enmButtonType.PhotoStart].animation.Play("AR_LD_Button_camera_in");
						m_Buttons[(int)enmButtonType.PhotoStart].GetComponent<UIButton>().isEnabled = true;
					}
					if(m_eSceneType == ArMenuTop.enmSceneType.AR){
						m_Buttons[(int)enmButtonType.Skip].SetActive(true);
						m_Buttons[(int)enmButtonType.Skip].animation.Play("AR_LD_Button_skip_in");
						m_Buttons[(int)enmButtonType.Skip].GetComponent<UIButton>().isEnabled = true;
					}else if(m_eSceneType == ArMenuTop.enmSceneType.MiniDoll){
						m_Buttons[(int)enmButtonType.End].SetActive(true);
						m_Buttons[(int)enmButtonType.End].animation.Play("AR_LD_Button_end_in");
						m_Buttons[(int)enmButtonType.End].GetComponent<UIButton>().isEnabled = true;
					}else if(m_eSceneType == ArMenuTop.enmSceneType.Stamp){
						m_Buttons[(int)enmButtonType.End].SetActive(true);
						m_Buttons[(int)enmButtonType.End].animation.Play("AR_LD_Button_end_in");
						m_Buttons[(int)enmButtonType.End].GetComponent<UIButton>().isEnabled = true;
					}

					m_Buttons[(int)enmButtonType.Photo].SetActive(false);
					m_Buttons[(int)enmButtonType.PhotoEnd].SetActive(false);
					m_Buttons[ (int)enmButtonType.Sign ].SetActive(false);
					m_eSeq = enmSeq.Live;
				}
				// Applies to both branches, so Share and Live each start from In.
				m_eState = enmState.In;
			}
		}
	}

	/// <summary>
	/// シェア選択中の処理.
	/// </summary>
	private void ShareProc()
	{
		if(m_eState == enmState.In){
			// Share timing follows the popup's own animation, not the menu's fade.
			if(!m_PopupPhoto.animation.isPlaying){
				m_eState = enmState.Wait;
			}
		}else if(m_eState == enmState.Wait){
			// PushShareNo clears PhotoComplete, but PushShareYes does not. After a yes, the popup
			// stays open until PhotoComplete is set false through its setter.
			if(!PhotoComplete){
				m_PopupPhoto.animation.Play("Popup_photo_out");
				if(clsSingleton<soundManager>.Instance) clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.MsgWindow);
				m_eState = enmState.Out;
			}
		}else{
			if(!m_PopupPhoto.animation.isPlaying){
				// Returns to Photo at In, which hides the camera and scene buttons again once the
				// animations settle.
				m_eSeq = enmSeq.Photo;
				m_eState = enmState.In;
			}
		}
	}

	/// <summary>
	/// ロストの処理.
	/// </summary>
	private void ChangeShortLost()
	{
		// Notifies the menu manager first, then stores the current sequence so Recognize can
		// resume it. Deactivating the object stops Update.
		m_ArMenuManager.ShortLost();
		m_eLostSeq = m_eSeq;
		m_eSeq = enmSeq.Lost;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// サインの有効、無効処理.
	/// </summary>
	/// <param name="bFlag">If set to <c>true</c> b flag.</param>
	/// <param name="bAnim">If set to <c>true</c> b anim.</param>
	private void EnableSign(bool bFlag, bool bAnim)
	{
		GameObject signObj = m_Buttons[(int)enmButtonType.Sign];
		// The Background child must exist. The ON and OFF icons are optional and are skipped when
		// missing.
		Transform background = signObj.transform.FindChild("Background");
		Transform iconOn = background.FindChild("icon_ON");
		Transform iconOff = background.FindChild("icon_OFF");
		if(bFlag){
			if(bAnim){
				// Turning the sign on affects only the current scene's sign. Turning it off
				// without animation clears every sign in the list.
				m_SignList[(int)m_eSceneUIType].animation.Play("AR_LD_sign_in");
			}else{
				m_SignList[(int)m_eSceneUIType].GetComponent<UISprite>().alpha = 1.0f;
			}
			if(iconOn) iconOn.GetComponent<UISprite>().enabled = true;
			if(iconOff) iconOff.GetComponent<UISprite>().enabled = false;
		}else{
			if(bAnim){
				m_SignList[(int)m_eSceneUIType].animation.Play("AR_LD_sign_out");
			}else{
				foreach(GameObject obj in m_SignList){
					obj.GetComponent<UISprite>().alpha = 0.0f;
				}
			}
			if(iconOn) iconOn.GetComponent<UISprite>().enabled = false;
			if(iconOff) iconOff.GetComponent<UISprite>().enabled = true;
		}
	}

	/// <summary>
	/// アニメーションの再生チェック.
	/// </summary>
	private bool IsAnimations(GameObject[] pcObjs)
	{
		// Objects without an Animation component are skipped. An empty array returns false.
		bool bRet = false;
		foreach(GameObject obj in pcObjs){
			if(obj.animation){
				if(obj.animation.isPlaying){
					bRet = true;
					break;
				}
			}
		}
		return bRet;
	}

	/// <summary>
	/// 認識の処理.
	/// </summary>
	public bool Recognize(bool bBuy)
	{
		// Works only while parked in Lost and returns false otherwise, so repeated calls while the
		// menu is visible change nothing.
		if(m_eSeq == enmSeq.Lost){
			gameObject.SetActive(true);
			animation.Play("in_fade");
			LostFlag = false;
			m_eSeq = m_eLostSeq;
			m_bBuy = bBuy;
			m_eState = enmState.In;
			return true;
		}
		return false;
	}

	/// <summary>
	/// ロストの処理.
	/// </summary>
	public bool ShortLost()
	{
		// Accepted only while waiting in Comment, Live, Last, End or Photo, and never while a
		// photo is being taken. The Out step of the handler finishes the loss.
		if( !IsExec || PhotoMode ){
			if( !PhotoTake ){	//!< カメラでロストしても写真送信する.
				animation.Play("out_fade");
				LostFlag = true;
				m_eState = enmState.Out;
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// アンコールの処理.
	/// </summary>
	public void Encore()
	{
		gameObject.SetActive(true);
		animation.Play("in_fade");
		// Start resets the sequence to Lost and hides the object again. Recognize(true) then
		// reactivates it and resumes at Comment with the purchase flag set, so Start has to come
		// before Recognize.
		Start();
		m_ArMenuManager.LiveFlagOn();
		Recognize(true);
	}

    /// <summary>
    /// ミニドールの復活の処理.
    /// </summary>
    public void RevivalPopup()
    {
        // Jumps straight to Live at In without changing the lost flag or activating the object.
        animation.Play("in_fade");
        m_Buttons[(int)enmButtonType.End].GetComponent<UIButton>().isEnabled = true;
        m_bMiniDollEnd = false;
        m_eSeq = enmSeq.Live;
        m_eState = enmState.In;
    }

	/// <summary>
	/// Skip event.
	/// </summary>
	public void PushSkip()
	{
		// Registers a skip only while a non-photo sequence is waiting. The flag is consumed
		// through the Skip property.
		if(IsExec==false){
			if(clsSingleton<soundManager>.Instance) clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			m_bSkip = true;
		}
	}
	
	/// <summary>
	/// 写真START処理.
	/// </summary>
	public void PushPhotoStart()
	{
		if(m_eState == enmState.Wait && m_eSeq == enmSeq.Live)
		{
			if(clsSingleton<soundManager>.Instance) clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			// Only sets the flag. LiveProc picks it up in its Wait step on a later frame.
			m_bPhotoMode = true;
		}
	}
	/// <summary>
	/// 写真の処理.
	/// </summary>
	public void PushPhoto()
	{
		if(m_eState == enmState.Wait && m_eSeq == enmSeq.Photo)
		{
			// Ignored while the current sign animation is playing.
			if(!m_SignList[(int)m_eSceneUIType].animation.isPlaying)
			{
				m_bPhotoTake = true;
				m_Logo.SetActive(true);
				// Removes the UIMenu layer bit from the camera mask. For example, layer 8 clears
				// bit 256, and the bit is restored once the photo completes.
				m_Camera.cullingMask &= ~(1 << LayerMask.NameToLayer("UIMenu"));
			}
		}
	}

	/// <summary>
	/// 写真END処理.
	/// </summary>
	public void PushPhotoEnd()
	{
		// Photo mode is cleared in any state, but the sound plays only while the photo sequence is
		// waiting.
		m_bPhotoMode = false;
		if(m_eState == enmState.Wait && m_eSeq == enmSeq.Photo)
		{
            if (clsSingleton<soundManager>.Instance) clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			m_bPhotoMode = false;
		}
	}

	/// <summary>
	/// サインの処理.
	/// </summary>
	public void PushSign()
	{
		if(m_eState == enmState.Wait && m_eSeq == enmSeq.Photo)
		{
			// XOR with true flips the flag, so each press alternates the sign on and off.
			m_bSignFlag ^= true;
			EnableSign(m_bSignFlag, true);
			if(m_bSignFlag){
				if(clsSingleton<soundManager>.Instance) clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.Sign);
			}
		}
	}

	/// <summary>
	/// シェアOKの処理.
	/// </summary>
	public void PushShareYes()
	{
		if(!m_PopupPhoto.animation.isPlaying){
			if(clsSingleton<soundManager>.Instance) clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			// Ends the photo capture and raises the read-once share flag, but leaves PhotoComplete
			// set.
			m_bPhotoTake = false;
			m_bPhotoShare = true;
		}
	}

	/// <summary>
	/// シェアキャンセルの処理.
	/// </summary>
	public void PushShareNo()
	{
		if(!m_PopupPhoto.animation.isPlaying){
			if(clsSingleton<soundManager>.Instance) clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			m_bPhotoTake = false;
			// Clearing PhotoComplete lets ShareProc close the popup on its next Wait check.
			m_bPhotoComplete = false;
		}
	}
	/// <summary>
	/// ミニドールのEND処理.
	/// </summary>
	public void PushEnd()
	{
		if(m_eState == enmState.Wait && m_eSeq == enmSeq.Live)
		{
			if(clsSingleton<soundManager>.Instance) clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
			// The End button is disabled right away, so repeated presses register only once until
			// RevivalPopup enables it again.
			m_Buttons[(int)enmButtonType.End].GetComponent<UIButton>().isEnabled = false;
            m_bMiniDollEnd = true;

            if(m_eSceneType == ArMenuTop.enmSceneType.Stamp) {
				// Stamp also raises the read-once skip flag.
				m_bSkip = true;
			}
		}
	}

	/// <summary>
	/// ライブタイプの設定.
	/// </summary>
	/// <param name="eLiveType">ライブタイプ.</param>
	public void SetLiveType(enmLiveType eLiveType)
	{
		// No validation is done here. The handlers react only when the value reaches the type
		// their Wait step checks.
		m_eLiveType = eLiveType;
	}

	/// <summary>
	/// シーンタイプの設定
	/// </summary>
	public void SetSceneType(enmSceneUIType setType){
		// The value must be a valid index into m_SignList, because EnableSign and PushPhoto index
		// that list with it.
		m_eSceneUIType = setType;
	}
}
