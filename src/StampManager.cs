/*
 * Runs the AR stamp scene as a per-frame state machine. Update adds the frame time to two timers
 * and dispatches on m_SceneType to one handler, and each handler advances m_SubStep one case per
 * frame or once a timer or animation condition holds. The sequence waits for the sound data, waits
 * for an AR marker, plays a stage intro, then plays a movie on the stage screens while swapping
 * character models at fixed movie times. It then hides everything and waits for the user to replay
 * or leave. Scene changes go through SceneTypeP so the sub-step is reset and the UI live mode
 * follows the scene.
 */
using UnityEngine;

/// <summary>
/// スタンプSE管理クラス
/// </summary>
public class StampManager : AR_BaseSceneManager {
	/// <summary>
	/// シーン切り替えパターン
	/// </summary>
	public enum SceneType
	{
		ST_START				= 0,
		DOWNLOAD_WAIT,
		AR_WAIT,
		AR_LIVE_START,
		AR_LIVE_VIEW,
		AR_RLIVE_END,
		LIVE_ALL_END_WAIT

	};

	/// <summary>
	/// パーティクル出現前の待ち時間
	/// </summary>
	private const float PARTICLE_WAIT_SEC = 1.0f;
	/// <summary>
	/// パーティクルののSE再生前の待ち時間
	/// </summary>
	private const float PARTICLE_SE_WAIT_SEC = 0.5f;
	/// <summary>
	/// 暗くするときの透明度
	/// </summary>
	private const float BALCK_OUT_ALPHA = 0.5f;
	/// <summary>
	/// 暗くするのにかかる時間
	/// </summary>
	private const float BALCK_OUT_TIME = 2.0f;
	/// <summary>
	/// 動画からゲーム画面に切り替えるタイミング(秒)
	/// </summary>
	private const float MOVIE_S_TIME = 1.0f / 60.0f * 10.0f;

	Stamp_LightManager m_LightManager;	//LightManager
	ArMenuTop m_UI;						//UI
	GameObject m_UIBase;				//UI親

	Stamp_Touch m_Touch;				//タッチ検出クラス
	Stamp_Chara m_Chara;				//キャラクタ
	Stamp_Stage m_Stage;				//ステージ

	//----------デバッグ用----------
	public GameObject m_Camera;			//メインカメラ
	public ParticleSystem m_Particle;	//パーティクル
	public UISupport m_UISupport;		//UIサポート
	//----------デバッグ用----------
	public Material m_MovieMaterial;	//ムービーマテリアル
	public Material m_DummyMaterial;	//ダミーマテリアル
	private soundScript_dl m_Sound;		//サウンド

	public GameObject[] m_CngModel;		//切り替えキャラクタモデル
	public GameObject m_shadow;			//影
	private Stamp_ARChecker m_ARChecker;	//ARチェッカー

	SceneType m_SceneType;				//現在のシーン
	int m_SubStep;						//現在のモードで使用
	float m_SeWaitTime;					//seを再生するときの待ち時間
	float m_MasterTime;					//マスター時間
	bool m_UICall;						//UIサポート起動用変数
	bool m_IsScreenShot;				//スクリーンショットフラグ
	bool m_RestartWait;					//完走したのち、もう一度見るかどうかの表示まったち用変数
	bool m_LostUI = true;				//UI表示非表示

	bool m_isAROk;
	bool isAROk
	{
		get
		{
			return m_isAROk;
		}
		set
		{
			m_isAROk = value;
		}
	}

	//ムービーデータ
	//		          日葵      月夜      ハレ      燈      心結      奏
	private static string[] m_sMovieName = new string[]{
		"movie_r_1.ogv",
		"movie_r_2.ogv",
		"movie_r_3.ogv",
		"movie_r_4.ogv",
		"movie_r_5.ogv",
		"movie_r_6.ogv"
	};
	private static int[]    m_MovieSoundNo = new int[]{
		       0,        1,        2,        3,        4,        5
	};

	/// <summary>
	/// Movie time in seconds at which each model switch happens. Entry i hides m_CngModel[i] and
	/// shows m_CngModel[i+1], so m_CngModel must have at least m_DownLoadNo + 2 elements.
	/// </summary>
	private static float[] m_CngModelTime = new float[]{
		25.2f,
		44.17f,
		63.13f,
		91.03f,
		116.240005f,
		136.08f
		
	};
	/// <summary>
	/// Time in seconds within anim_dance at which the newly shown model starts after switch i, so
	/// its dance continues from that point instead of from the start.
	/// </summary>
	private static float[] m_CngModelMotionTime = new float[]{
		8.08f,
		9.919998f,
		8.990002f,
		-0.15000153f,
		7.1900024f,
		5.8200073f
	};
	/// <summary>
	/// Per-step movie time at which the current model is hidden with no replacement; Stamp only
	/// acts on an entry greater than zero.
	/// </summary>
	private static float[] m_CngModelOffTime = new float[]{
		0f,0f,0f,0f,0f,0f
	};

	/// <summary>
	/// Points the movie player at the file and sound number for the given index; the index comes
	/// from m_DownLoadNo and must be within the six-entry tables.
	/// </summary>
	private void SetMovieData(int no)
	{
		m_Movie.setPath2(m_sMovieName[no],m_MovieSoundNo[no]);
	}


	private void OnScreen(bool bOn)
	{
		if(bOn)
		{
			m_Stage.SetScreen(m_MovieMaterial);
		}
		else 
		{
			m_Stage.SetScreen(m_DummyMaterial);
		}
	}
	/// <summary>
	/// Every scene change must use this setter. It resets m_SubStep to 0 so the new handler starts
	/// at its first case, and it switches the UI live mode for the live, end and replay scenes.
	/// </summary>
	private SceneType SceneTypeP
	{
		get
		{	
			return m_SceneType;
		}
		set
		{
			m_SubStep = 0;
			switch(value){
			case SceneType.AR_LIVE_START:
				// Compared against the old scene before it is overwritten below. Returning to
				// AR_LIVE_START from a later scene, as a replay from LIVE_ALL_END_WAIT does,
				// switches the UI to comment mode, while the first entry from AR_WAIT leaves the
				// mode unchanged.
				if(m_SceneType > SceneType.AR_LIVE_START){
					m_UI.SetLiveMode(ArLiveMenuManager.enmLiveType.Comment);
				}
				break;
			case SceneType.AR_LIVE_VIEW:
				m_UI.SetLiveMode(ArLiveMenuManager.enmLiveType.Live);
				break;

			case SceneType.LIVE_ALL_END_WAIT:
				m_UI.SetLiveMode(ArLiveMenuManager.enmLiveType.End);
				break;
			}
			m_SceneType = value;

		}
	}

	//---------------------------------------------
	// スキップ処理
	//---------------------------------------------
	private bool m_Pause;
	private bool m_Skip;
	
	/// <summary>
	/// スキップ処理
	/// </summary>
	public void Skip()
	{
		if(isSkipOk()){
			m_Skip = true;
		}
	}
	/// <summary>
	/// スキップできるか
	/// </summary>
	public bool isSkipOk()
	{
		
		// Skipping is only accepted while the movie is playing; Stamp then consumes m_Skip and
		// clears it.
		return SceneTypeP == SceneType.AR_LIVE_VIEW;
	}

	//---------------------------------------------
	// やり直し処理
	//---------------------------------------------

	private bool m_ReStart;

	/// <summary>
	/// 復活処理
	/// </summary>
	public void ReStart()
	{
		if(isReStartOk()){
			m_ReStart = true;
		}
	}
	/// <summary>
	/// 復活できるか
	/// </summary>
	public bool isReStartOk()
	{
		// A restart request is only accepted in the final wait scene, where AllEndWait case 2
		// consumes it.
		return SceneTypeP == SceneType.LIVE_ALL_END_WAIT;
	}

	GameObject m_MovieManager;

	private int m_CngModelStep;
	private bool m_chkParticle;		//スタンプアドベント確認用	
	private bool m_chkParticle2;	//スタンプアドベント確認用2
	private bool m_chkCharaOff;		//スタンプOff用

	private float m_MovieSFrame;

	/// <summary>
	/// 初期化メソッド
	/// </summary>
	void Start () {
		//SE,BGM管理クラス取得
		m_Sound = clsSingleton<soundScript_dl>.Instance;
		
		//UI取得
		m_MovieManager = GameObject.Find ("MovieManager");
		// Kept inactive until ArWait first sees the AR view.
		m_MovieManager.SetActive(false);

		m_Movie = m_MovieDummy.GetComponent<AR_Movie>();
		m_UIBase = GameObject.Find ("AR_UI");
		m_UI = m_UIBase.GetComponent<ArMenuTop>();
		
		//各種処理クラスのインスタンスを作成
		m_Touch = new Stamp_Touch();		//タッチ検出クラス
		m_Chara = new Stamp_Chara();		//キャラクタ
		m_Stage = new Stamp_Stage();		//ステージ

		m_ARChecker = GameObject.Find("AR_Checker").GetComponent<Stamp_ARChecker>();

		//BGM画無ければ再生
		if (!clsSingleton<soundManager>.Instance.isPlayBGM())
		{
			// BGM is only started when nothing is playing, so music carried over from the previous
			// scene keeps going.
			clsSingleton<soundManager>.Instance.setBGM((int)soundManager.enmWave.Bgm_Map_0);
		}
		m_UI.FadeInStart();
		// The UI animation is held at speed 0 here and set to 0.5 once the sound data is ready.
		m_UI.SetAnimationSpeed(0f);
	}
	private AR_Movie m_Movie;
	public GameObject m_MovieDummy;

	
	/// <summary>
	/// 更新メソッド
	/// </summary>
	private int m_DownLoadNo;
	void Update()
	{
		//フレーム時間足す
		m_MasterTime += Time.deltaTime;
		m_MovieSFrame += Time.deltaTime;
		//入力待ち時間を更新
		m_Touch.UpdateWaitFrame();
		
		//UI状態取得・管理
		ChackUI();
		
		switch(m_SceneType)
		{
		case SceneType.ST_START:
			StStart();break;
		case SceneType.DOWNLOAD_WAIT:
			DownLoadWait();break;
		case SceneType.AR_WAIT:
			ArWait();break;
		case SceneType.AR_LIVE_START:
			AR_Start();break;
		case SceneType.AR_LIVE_VIEW:
			Stamp();break;
		case SceneType.AR_RLIVE_END:
			LiveEnd();break;
		case SceneType.LIVE_ALL_END_WAIT:
			AllEndWait();break;
		}
	}
	private int m_WaitCnt;
	private void ChackUI()
	{
		// UI handling only starts from AR_WAIT, after the download steps.
		if(m_SceneType < SceneType.AR_WAIT)return;

		//UIを表示非表示
		if(ARViewP || m_SceneType == SceneType.LIVE_ALL_END_WAIT)
		{
			// While the target is in view, or the scene is over, Recognize is retried every frame
			// through m_UICall until it returns true. Only then is the UI marked as shown.
			if(m_LostUI || m_UICall)
			{
				//復活したらUIサポートのために再ロードさせる
				if(m_UI.Recognize(true))
				{
					m_LostUI = false;
					m_UICall = false;
				}
				else m_UICall = true;
			}
		}
		else
		{
			// Same path for losing the target: ShortLost is retried until it succeeds, then
			// m_LostUI is set.
			if(!m_LostUI || m_UICall)
			{
				//ロストしたらUIサポートを使ってロストフラグを待機
				if(m_UI.ShortLost())
				{
					m_LostUI = true;m_UICall = false;
				}
				else m_UICall = true;
			}
		}

		//スキップチェック
		if(m_UI.Skip)
		{
			Skip();
		}

		//生き返りのチェック
		if(m_UI.EndSelectYes)
		{
			m_RestartWait = true;
		}
		// After a yes answer, the restart waits until the UI root is inactive, then requests the
		// restart and starts the UI encore.
		if(m_RestartWait && !m_UIBase.activeSelf)
		{
			m_RestartWait = false;
			ReStart();
			m_UI.Encore();
		}
		if(m_UI.EndSelectNo)
		{
			SceneManager.changeScene(SceneManager.enumScene.TITLE);
		}
	}

	//-------------------BASE8通常スタンプ
	
	
	#region MODECOM
	
	
	/// <summary>
	/// 切り替え時ファンクション
	/// </summary>
	public override void SetCharaModel(GameObject setChara)
	{
		//引数で渡されたキャラクターモデルを送る
		m_Chara.SetCharacter(setChara,m_Particle);
		// The character stays hidden until the intro reaches its particle effect in AR_Start case
		// 9.
		m_Chara.SetActive(false);
	}
	public override void SetStageModel(GameObject setStage)
	{
		m_Stage.Setting(setStage);
		m_Stage.SetBackGroundAlpha(0.5f);

		//ライトマネージャーのコンポーネント取得
		Transform child = setStage.transform.FindChild("LightManager");
		// Expects the stage to have a child named LightManager. Its lights start off and are
		// switched on in AR_Start case 13.
		m_LightManager = child.GetComponent<Stamp_LightManager>();
		m_LightManager.LightActive(false);
	}
	#endregion

	private int m_SeStep;
	private void ARLiveStartSE()
	{
		// Driven from AR_Start case 6 after m_SeStep is set to 1. It plays StageFall once when the
		// stage animation time passes 0 and again past 0.4, then stays at step 3 and does nothing.
		switch(m_SeStep)
		{
		case 1:
			if(m_Stage.CurAnimationTime > 0)
			{
				clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.StageFall);
				++m_SeStep;	
			}break;
		case 2:
			if(m_Stage.CurAnimationTime > 0.4f)
			{
				clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.StageFall);
				++m_SeStep;	
			}break;
		}
	}

	private void StStart()
	{
		//スタンプモードへ移動
		SceneTypeP = SceneType.DOWNLOAD_WAIT;
	}
	private void DownLoadWait()
	{
		switch(m_SubStep)
		{
		case 0:
			// The index is the open count minus two, clamped to 0. A count of 5 gives index 3, and
			// a count of 1 gives -1, which becomes 0. The index selects the movie, the sound, and
			// how many model switches Stamp performs.
			m_DownLoadNo = SaveManager.isOpenCnt() - 2;
			if(m_DownLoadNo < 0)m_DownLoadNo = 0;
			++m_SubStep;break;
		case 1:
			++m_SubStep;break;
		case 2:
			m_Sound.loadBGM_R(m_DownLoadNo);
			++m_SubStep;break;
		case 3:
			// The break is unconditional, so this case is re-entered every frame until the sound
			// reports ready.
			if(m_Sound.isReadyToPlay_R(m_DownLoadNo))
				++m_SubStep;break;
		case 4:
			// Reactivates the AR targets hidden by Stamp_ARChecker.SetSceneList_core and hides
			// every swap model before the marker wait begins.
			m_ARChecker.SetMakerOn();
			SetAllCharaModelOff();

			m_UI.SetAnimationSpeed(0.5f);
			SceneTypeP = SceneType.AR_WAIT;
			break;
		
		}
	}
	private void ArWait()
	{
		// m_isAROk makes this transition happen once, on the first frame the AR view is reported.
		if(ARViewP && !m_isAROk)
		{
			m_isAROk = true;
			//ARMakerの取得種類設定
			ArLiveMenuManager.enmSceneUIType setType = (ArLiveMenuManager.enmSceneUIType)MakerType;
			// The maker type from the base class is cast directly to the UI scene type, so the two
			// enums must match by value.
			m_UI.SetSceneType(setType);
			m_MovieManager.SetActive(true);
			SceneTypeP = SceneType.AR_LIVE_START;

		}
	}

	/// <summary>
	/// AR表示開始初期ファンクション
	/// </summary>
	private void AR_Start()
	{
		switch(m_SubStep)
		{
		case 0:
			// Case 0 resets everything a replay could have left behind: the movie, screen
			// material, models, sound step and particle flags. It then shows the stage with its
			// screen motion frozen at speed 0 and a transparent background.
			SetMovieData(m_DownLoadNo);
			m_Movie.PlayStop();
			OnScreen(false);
			SetAllCharaModelOff();
			m_SeStep = 0;
			m_CngModelStep = 0;
			m_chkParticle = false;
			m_chkParticle2 = false;
			m_chkCharaOff  = false;

			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.SoupApplause);
			
			m_Stage.Live.SetActive(true);
			m_Chara.Model.SetActive(false);
			m_ARChecker.SetActive(true);
			
			m_Stage.Play(AR_BaseStage.MotionID.Screen);
			m_Stage.SetAnimationSpeed(0f);
			m_Stage.SetBackGroundAlpha(0f);
			
			//ライトマネージャの設定
			m_LightManager.PlayAnimation("Take 001");
			m_LightManager.StartAnimationFrame();
			// The light take is set to frame 0 with speed 0, so the lights hold their first frame
			// until case 12 starts them.
			m_LightManager.OnAnimation(false);
			
			++m_SubStep;m_MasterTime = 0f;break;
		case 1:
			m_Stage.Live.SetActive(true);
			
			// Fades the background over BALCK_OUT_TIME. At 1.0 s the alpha is 0.5 × 1.0 / 2.0 =
			// 0.25; once past 2.0 s it is clamped to 0.5 and the case advances.
			float backGroundAlpha = BALCK_OUT_ALPHA * (m_MasterTime / BALCK_OUT_TIME);

			if(m_MasterTime > BALCK_OUT_TIME)
			{
				backGroundAlpha = BALCK_OUT_ALPHA;
				++m_SubStep;
			}

			m_Stage.SetBackGroundAlpha(backGroundAlpha);
			m_Stage.SetSaveBGAlpha(backGroundAlpha);
			break;
		
		case 2:
			//アニメーションを再生させる
			m_Stage.SetAnimationSpeed(1.0f);
			
			m_MasterTime = 0f;
			++m_SubStep;
			break;
		
		
		case 3:
			// Plays StageFall2 as soon as the screen motion passes 0.1 s, or at once if that
			// motion has already stopped.
			if(m_Stage.CurAnimationTime > 0.1f || !m_Stage.IsPlaying)
			{
				clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.StageFall2);
				++m_SubStep;
			}
			break;
		
		case 4:
			// Waits for the screen motion to finish before starting the other stage motion and
			// arming the StageFall sounds.
			if(m_Stage.IsPlaying)return;
			m_Stage.Play(AR_BaseStage.MotionID.Others);
			
			m_SeStep = 1;
			++m_SubStep;
			break;
		
		case 5:
			
			// m_MasterTime is reset here, so case 6 waits at least 5 seconds from the applause as
			// well as for the stage motion to end.
			m_MasterTime = 0f;
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.Applause);
			++m_SubStep;
			break;
		case 6:
			ARLiveStartSE();
			if(!m_Stage.IsPlaying && m_MasterTime > 5.0f)
			{
				++m_SubStep;
			}
			break;
		
		//スタンプガチャエフェクト１
		case 7:
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.ModelChange);
			// The model change sound plays first; after PARTICLE_SE_WAIT_SEC (0.5 s) case 8 starts
			// the advent particle.
			m_SeWaitTime = 0f;
			++m_SubStep;
			break;
		case 8:
			m_SeWaitTime += Time.deltaTime;
			
			//パーティクルの出現タイミングまで待つ
			if(m_SeWaitTime >= PARTICLE_SE_WAIT_SEC){
				//パーティクルの出現
				m_Chara.AdventEffect();
				//次のステップへ
				++m_SubStep;
			}break;
		
		// Waits until the particle has run for PARTICLE_WAIT_SEC (1.0 s) before showing the first
		// model and its shadow and starting its dance.
		case 9:
			//パーティクル出現後まち
			if(m_Chara.GetParticleTime() < PARTICLE_WAIT_SEC)return;

			m_Chara.SetActive(true);
			m_CngModel[0].SetActive(true);
			m_shadow.SetActive(true);
			m_CngModel[m_CngModelStep].GetComponent<Animation>().Play("anim_dance");//セットした瞬間動いていないのを確認のため
			++m_SubStep;
			break;

		case 10:
			m_MovieSFrame = 0f;
			++m_SubStep;
			break;
		case 11:
			m_Movie.playMovie();
			++m_SubStep;
			break;

		//クライマックス突入
		case 12:
			//ムービーマテリアルを適用する
			OnScreen(true);
			
			//アニメーション再開
			m_Stage.GetAnimationState(AR_BaseStage.MotionID.All).speed = 1f;
			
			//マルチプル用にすべてリセットして再生
			m_Stage.Play(AR_BaseStage.MotionID.Live);
			// Restarts the stage live motion, the light take from frame 0 and the projector
			// rotation together with the movie.
			m_Stage.SetAnimationSpeed(1.0f);
			
			//ライトマネージャの設定
			m_LightManager.PlayAnimation("Take 001");
			m_LightManager.StartAnimationFrame();
			m_LightManager.OnAnimation(true);
			m_LightManager.ProjectorRotateActive(true);

			++m_SubStep;
			break;
		// Lights come on one frame after the animations start. Adding 1 to AR_LIVE_START gives
		// AR_LIVE_VIEW, so the enum order matters.
		case 13:
			m_LightManager.LightActive(true);
			
			//情報登録。モードをアップデートから、スタンプガチャ2に移動
			SceneTypeP = SceneTypeP + 1;
			break;
		}
	}

	/// <summary>
	/// Runs every frame while the movie plays. m_CngModelStep counts the switches performed and
	/// stops at m_DownLoadNo + 1, so with m_DownLoadNo 0 only the switch at 25.2 s happens.
	/// </summary>
	private void Stamp()
	{
		
		//とげ曲切り替え
		if(m_CngModelStep <= m_DownLoadNo && m_Movie.getCurrentTime() >= m_CngModelTime[m_CngModelStep]-1f){
			if(m_chkParticle == false)
			{
				m_chkParticle = true;
				m_Particle.Play();
			}
		}

		if(m_CngModelStep <= m_DownLoadNo && m_Movie.getCurrentTime() >= m_CngModelTime[m_CngModelStep])
		{
			
			m_CngModel[m_CngModelStep].SetActive(false);
			m_CngModel[m_CngModelStep+1].SetActive(true);
			// For step 0, once the movie reaches 25.2 s, model 0 is hidden and model 1 starts its
			// dance at 8.08 s. The flags below are cleared so the next step gets its own effect.
			m_CngModel[m_CngModelStep+1].animation["anim_dance"].time = m_CngModelMotionTime[m_CngModelStep];
			m_CngModel[m_CngModelStep+1].GetComponent<Animation>().Play("anim_dance");

			m_CngModelStep += 1;
			m_chkParticle = false;
			m_chkParticle2 = false;
			m_chkCharaOff  = false;
		}

		//とげ曲OFFの場合
		if(m_CngModelStep <= m_DownLoadNo && m_chkCharaOff == false){
			// Only an off time greater than zero hides the current model, with a particle one
			// second earlier; m_chkCharaOff limits this to once per step.
			if(m_CngModelOffTime[m_CngModelStep] > 0){
				if(m_Movie.getCurrentTime() >= m_CngModelOffTime[m_CngModelStep]-1f){
					if(m_chkParticle2 == false){
						m_chkParticle2 = true;
						m_Particle.Play();
					}
				}
				if(m_Movie.getCurrentTime() >= m_CngModelOffTime[m_CngModelStep]){
					m_CngModel[m_CngModelStep].SetActive(false);
					m_chkCharaOff = true;
				}
			}
		}
		// The live ends when the movie stops by itself or on skip. Both paths stop the movie,
		// restore the dummy screen, turn off the lights, freeze the stage and move on to
		// AR_RLIVE_END.
		if(m_Movie.isPlaying() == false || m_Skip == true){
			
			//ムービー再生終了・スキップを押された。
			//不慮の事故でムービーが止めれても対処できるように

			m_MasterTime = 0f;
			m_SeStep = 0;
			m_Movie.stopMovie();
			OnScreen(false);
			SceneTypeP = SceneTypeP+1;

			m_WaitCnt = 0;

			
			//ライトマネージャの設定
			m_LightManager.StopAnimation();
			m_LightManager.EndAnimationFrame();
			m_LightManager.LightActive(false);
			m_Stage.SetAnimationSpeed(0f);
			
			m_Skip = false;
		}
	}
	
	
	/// <summary>
	/// 生き返り初期化
	/// </summary>
	private void LiveEnd()
	{
		switch(m_SubStep)
		{
		case 0:
			++m_SubStep;break;
			
		case 1:
			// Same timing as the intro: the model change sound plays, then after 0.5 s the
			// particle starts.
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.ModelChange);
			m_SeWaitTime = 0f;
			++m_SubStep;break;
		
		case 2:
			m_SeWaitTime += Time.deltaTime;
			if(m_SeWaitTime >= PARTICLE_SE_WAIT_SEC)
			{
				m_Particle.Play();
				++m_SubStep;
			}break;
		
		case 3:
			// After the particle has run 1.0 s, the models are hidden, the stage animation is
			// frozen at speed 0, and the light take is stopped at its last frame with the cones
			// off.
			if(m_Particle.time >= PARTICLE_WAIT_SEC)
			{
				//エフェクト終了後、キャラクターモデルOFF
				m_Chara.SetActive(false);
				SetAllCharaModelOff();
				
				//アニメーション停止
				m_Stage.GetAnimationState(AR_BaseStage.MotionID.All).speed = 0f;
			
				
				//ライトマネージャの設定
				m_LightManager.StopAnimation();
				m_LightManager.EndAnimationFrame();
				m_LightManager.LightActive(false);
				
				++m_SubStep;
			}break;
		case 4:
			m_Stage.drawMainStage(m_LightManager, true, true);
			
			++m_SubStep;
			
			//情報登録。モードをアップデートからスタンプガチャ3に移動
			break;
		
		case 5:
			// AR_RLIVE_END + 1 is LIVE_ALL_END_WAIT, whose setter switches the UI to end mode.
			SceneTypeP = SceneTypeP + 1;break;
		}
	}
	/// <summary>
	/// 全終了待機処理
	/// </summary>
	private void AllEndWait()
	{
		switch(m_SubStep)
		{
		case 0:
			// Waits until the UI is shown and no Recognize or ShortLost retry is pending before
			// raising the end UI.
			if(!m_LostUI && !m_UICall)
			{
				++m_SubStep;
			}
			break;	
		case 1:
			m_UI.EndFlag = true;
			m_Movie.stopMovie();
			OnScreen(false);
			++m_SubStep;
			break;

		//復活フラグが立ったら最初に戻す
		case 2:
			if(m_ReStart){
				m_ReStart = false;
				
				// Going back to AR_LIVE_START replays from AR_Start case 0 without another marker
				// or download wait.
				SceneTypeP = SceneType.AR_LIVE_START;
			}
			break;
		}
	}

	/// <summary>
	/// 全キャラクタを非表示にする。
	/// </summary>
	private void SetAllCharaModelOff()
	{
		// Hides every swap model and the shared shadow; every element of m_CngModel must be
		// non-null.
		foreach (GameObject model in m_CngModel) {
			model.SetActive(false);
		}
		m_shadow.SetActive(false);
	}
}
