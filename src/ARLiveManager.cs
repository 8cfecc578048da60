/*
 * Runs an AR live show as a per-frame state machine. Update advances m_MasterTime (frozen while
 * paused), polls the menu through CheckUI, then dispatches on m_SceneType. Each handler steps
 * through m_SubStep and usually leaves with SceneTypeP = m_SceneType + 1, so the SceneType order
 * is the play order. The flow is: load BGM, wait for the AR view, dim the background and open the
 * stage, play the start comment movie, reveal the character with particles and play the live movie
 * under touch control, play the end comment movie, then wait for an encore or exit. m_LightManager
 * is assigned only in SetStageModel, so that must run before Pause or any state from AR_LIVE_START
 * on.
 */
using UnityEngine;

/// <summary>
/// Movie and sound rows are picked by the integer value of the inherited MakerType, and columns by
/// MoveType.
/// </summary>
public class ARLiveManager : AR_BaseSceneManager {
    // ムービのファイル名
    // メーカーごとにビルドに含む。
    static private string[,] m_sMovieName = {
            {   "movie1_s.ogv",
                "movie1.ogv",
                "movie1_e.ogv"},
            {   "movie2_s.ogv",
                "movie2.ogv",
                "movie2_e.ogv"},
            {   "movie3_s.ogv",
                "movie3.ogv",
                "movie3_e.ogv"},
            {   "movie4_s.ogv",
                "movie4.ogv",
                "movie4_e.ogv"},
            {   "movie5_s.ogv",
                "movie5.ogv",
                "movie5_e.ogv"},
            {   "movie6_s.ogv",
                "movie6.ogv",
                "movie6_e.ogv"},
            {   "movie7_s.ogv",
                "movie7.ogv",
                "movie7_e.ogv"},
            {
                "movie1_s.ogv",
                "movie1.ogv",
                "movie1_e.ogv"
            }
        };

    // ムービごとのサウンドナンバー
    static private int[,] m_MovieSoundNo = {
            {1,  2,  3},
            {4,  5,  6},
            {7,  8,  9},
            {10, 11, 12},
            {13, 14, 15},
            {16, 17, 18},
            {19, 20, 21},
            {0,0,0}
        };

    const int TOUCH_WAIT_FRAME      = 10;   // タッチ出来るまでのフレーム
    const int TOUCH_PRE_WAIT_FRAME  = 10;   // タッチ前のフレーム
    const float PARTICLE_WAIT_SEC   = 1.0f; // パーティクルの待ち時間
    const float PARTICLE_SE_WAIT_SEC = 0.5f;// パーティクルSEの待ち時間
    const float BALCK_OUT_ALPHA     = 0.5f; // 背景アルファ設定
    const float BALCK_OUT_TIME      = 2.0f; // 背景フェード時間
    /// <summary>
    /// Number of frames m_WaitCnt counts before a movie step goes on; with 5, the waiting substep
    /// ends on its fifth call.
    /// </summary>
    const int MOVE_WAIT =5;                 // ムービ遅延フレーム数
    const float MOVIE_S_TIME = 1.0f / 60.0f * 10.0f;

    private ARLive_Chara m_ARChara;
    private ARLive_Stage m_ARStage;
    private ARLive_Touch m_ARTouch;
    /// <summary>
    /// Not created in Start; it is found under the stage model in SetStageModel.
    /// </summary>
    private ARLive_LightManager m_LightManager;

    private AR_Movie m_Movie;

    /// <summary>
    /// Starts true, so the first frame with the AR view visible makes CheckUI call Recognize.
    /// </summary>
    private bool m_LostUI = true;
    
    private ArMenuTop m_UI;
    private GameObject m_UIBase;
    /// <summary>
    /// Set when Recognize or ShortLost returns false, so CheckUI retries the call every frame until
    /// it succeeds.
    /// </summary>
    private bool m_UICall;

    /// <summary>
    /// ArWait only moves on while this is false; it is public and never set inside this class.
    /// </summary>
    private bool m_isAROk;  // Trueならば以後のARチェックは無効

    /// <summary>
    /// True from PhotoTake until the menu reports PhotoComplete false; while set, Live does not
    /// start new touches.
    /// </summary>
    private bool m_IsScreenShot;

    private bool m_Pause;
    private bool m_Skip;
    private bool m_ReStart;
    /// <summary>
    /// Holds an encore request until the UI root becomes inactive, then CheckUI calls ReStart.
    /// </summary>
    private bool m_RestartWait;

    /// <summary>
    /// Doubles as a per-state timer: ArLiveStart, BlackOut, StartWait and LiveStartComment reset it
    /// to 0.
    /// </summary>
    private float m_MasterTime;     // 開始からのマスタータイム
    /// <summary>
    /// Snapshot written by SShot and restored by SShotEnd, together with m_SaveSceneType and
    /// m_SaveSubStep.
    /// </summary>
    private float m_SaveMasterTime;

    private SceneType m_SceneType;
    private SceneType m_SaveSceneType;
    /// <summary>
    /// Grows every frame, even when paused, and is reset to 0 in the substep just before each
    /// playMovie call.
    /// </summary>
    private float m_MovieSFrame;
    /// <summary>
    /// Measures the delay between the ModelChange sound and the particle burst in LiveStart and
    /// LiveEnd.
    /// </summary>
    private float m_SeWaitTime;
    /// <summary>
    /// Reset to 0 by the SceneTypeP setter on every transition, so each handler starts at its case
    /// 0.
    /// </summary>
    private int m_SubStep;
    private int m_SaveSubStep;

    private GameObject m_MovieManager;

    private soundScript_dl m_Sound;

    /// <summary>
    /// Set to 1 when the start comment ends; ARLiveStartSE then steps it 1 -&gt; 2 -&gt; 3, and at
    /// 3 it plays nothing more.
    /// </summary>
    private int m_SeStep;
    /// <summary>
    /// Frame counter shared by LiveStartComment, LiveStart and LiveEnd; each resets it to 0 on
    /// reaching MOVE_WAIT, and LiveStart and LiveEnd use the 0 value to load movie data once on
    /// entry.
    /// </summary>
    private int m_WaitCnt;

    /// <summary>
    /// Reset when LiveStart hands over to LIVE and counted only for MakerType_8 in Live.
    /// </summary>
    private float liveElapsedTime = 0.0f;

    /// <summary>
    /// Holds the AR_Movie component that Start fetches.
    /// </summary>
    public GameObject m_MovieDummy;
    public GameObject m_Camera;
    public UISupport m_UISupport;
    /// <summary>
    /// OnScreen swaps m_MovieMaterial and m_DummyMaterial on both stage screens, showing the movie
    /// or hiding it.
    /// </summary>
    public Material m_MovieMaterial;
    public Material m_DummyMaterial;
    public ParticleSystem m_Particle;

    /// <summary>
    /// Values are column indices into m_sMovieName and m_MovieSoundNo: start comment, live, end
    /// comment.
    /// </summary>
    private enum MoveType {
        MT_COMMENT = 0,
        MT_LIVE,
        MT_E_COMMENT,
        MT_MAX,
    }

    /// <summary>
    /// Order matters: handlers move on with +1, and the SceneTypeP setter compares against
    /// AR_LIVE_START. SS_WAIT is entered only through SShot, never by +1.
    /// </summary>
    public enum SceneType {
        LOAD_START = 0, // モデルデータロード開始
        LOAD_WAIT,      // モデルデータロード待ち
        AR_WAIT,        // AR待ち
        AR_LIVE_START,  // ライブ開始
        BLACK_OUT,      // ブラックアウト
        START_WAIT,     // 起動待ち
        LIVE_START_COMMENT, // ライブスタートコメント
        LIVE_START,         // ライブスタートSE
        LIVE,               // ライブ中
        LIVE_END,           // ライブエンドSE
        LIVE_END_COMMENT,   // ライブエンドコメント
        LIVE_ALL_END_WAIT,  // まるごと終了待ち
        SS_WAIT,            // スクリーンショット待ち
    }

    // Use this for initialization
    void Start () {
        // Keeps the display awake during long playback without input.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        m_Sound = soundScript_dl.Instance;
        m_MovieManager = GameObject.Find("MovieManager");
        // Kept inactive until ArWait first sees the AR view.
        m_MovieManager.SetActive(false);
        m_Movie = m_MovieDummy.GetComponent<AR_Movie>();

        m_UIBase = GameObject.Find("AR_UI");
        m_UI = m_UIBase.GetComponent<ArMenuTop>();

        m_ARChara = new ARLive_Chara();
        m_ARStage = new ARLive_Stage();
        m_ARTouch = new ARLive_Touch();

        // Starts the live BGM only when none is playing, so music already running is not
        // restarted.
        if (soundManager.Instance.isPlayBGM() == false) {
            soundManager.Instance.setBGM((int)soundManager.enmBGM.BGM_LIVE_NORMAL);
        }
        m_UI.FadeInStart();
    }

    /// <summary>
    /// The setter zeroes m_SubStep and updates the menu mode before storing the new state. Because
    /// m_SceneType still holds the old state at the check, entering AR_LIVE_START from
    /// LIVE_ALL_END_WAIT (an encore) switches the menu back to Comment mode, but the first entry
    /// from AR_WAIT does not.
    /// </summary>
    public SceneType SceneTypeP {
        get {
            return m_SceneType;
        }
        set {
            m_SubStep = 0;
            switch (value) {
            case SceneType.AR_LIVE_START:
                // ARライブ終了から来た場合
                if (m_SceneType > SceneType.AR_LIVE_START) {
                    m_UI.SetLiveMode(ArLiveMenuManager.enmLiveType.Comment);
                }
                break;
            case SceneType.LIVE_START:
                m_UI.SetLiveMode(ArLiveMenuManager.enmLiveType.Live);
                break;
            case SceneType.LIVE_END:
                m_UI.SetLiveMode(ArLiveMenuManager.enmLiveType.Last);
                break;
            }
            // Assigned last so that the checks above still see the previous state.
            m_SceneType = value;
        }
    }

    public bool isAROk {
        get {
            return m_isAROk;
        }
        set {
            m_isAROk = value;
        }
    }

    public bool isPause {
        get {
            return m_Pause;
        }
    }

    // 毎フレーム毎呼ばれる
    void Update () {
        // m_MasterTime stops while paused, so timed waits such as StartWait's 5 seconds stretch
        // across a pause.
        if(m_Pause == false) {
            m_MasterTime += Time.deltaTime;
        }
        m_MovieSFrame += Time.deltaTime;

        // CheckUI runs before the handler, so skip and restart flags raised this frame are acted
        // on in the same frame.
        CheckUI();
        m_ARTouch.UpdateWaitFrame();
        Visible(ARViewP);

        switch (m_SceneType) {
        case SceneType.LOAD_START:
            LoadStart();
            break;
        case SceneType.LOAD_WAIT:
            LoadWait();
            break;
        case SceneType.AR_WAIT:
            ArWait();
            break;
        case SceneType.AR_LIVE_START:
            ArLiveStart();
            break;
        case SceneType.BLACK_OUT:
            BlackOut();
            break;
        case SceneType.START_WAIT:
            StartWait();
            break;
        case SceneType.LIVE_START_COMMENT:
                // For MakerType_8 a skip is requested every frame of this state. m_Skip stays set
                // through the early substeps and is acted on at substep 4, just after the movie
                // has started.
                if(MakerType == eumMakerType.MakerType_8) {
                    Skip();
            }
            LiveStartComment();
            break;
        case SceneType.LIVE_START:
            LiveStart();
            break;
        case SceneType.LIVE:
            Live();
            break;
        case SceneType.LIVE_END:
            LiveEnd();
            break;
        case SceneType.LIVE_END_COMMENT:
                // Here the skip ends the end comment on its first frame, moving straight to
                // LIVE_ALL_END_WAIT.
                if(MakerType == eumMakerType.MakerType_8) {
                    Skip();
            }
            LiveEndComment();
            break;
        case SceneType.LIVE_ALL_END_WAIT:
            AllEndWait();
            break;
        case SceneType.SS_WAIT:
            SSWait();
            break;
        }
    }

    /// <summary>
    /// Both screens get the same material, so they always show the same thing.
    /// </summary>
    private void OnScreen(bool bOn) {
        if (bOn) {
            m_ARStage.SetScreen(m_MovieMaterial);
        } else {
            m_ARStage.SetScreen(m_DummyMaterial);
        }
    }

    // UIチェック
    private void CheckUI() {
        // While the AR view is visible, or the show has ended, the menu is driven into its
        // recognized state; otherwise it is driven into its short-lost state. Each call repeats
        // every frame through m_UICall until it returns true, and m_LostUI records which state was
        // reached.
        if((ARViewP == true) || (m_SceneType == SceneType.LIVE_ALL_END_WAIT)) {
            // キャプチャしている時かシーンライブ終了の時
            if((m_LostUI == true) || (m_UICall == true)) {  // UI状態チェック
                if(m_UI.Recognize(true) == true) {
                    m_LostUI = false;
                    m_UICall = false;
                } else {
                    m_UICall = true;
                }
            }
        }
        else {
            // キャプチャしていない時
            if((m_LostUI == false) || (m_UICall == true)) {  // UI状態チェック
                if(m_UI.ShortLost() == true) {
                    m_LostUI = true;
                    m_UICall = false;
                } else {
                    m_UICall = true;
                }
            }
        }

        // While the menu is busy, touch state is cleared each frame so touches on the menu do not
        // move the stage.
        if(m_UI.IsExec() == true) {
            m_ARTouch.TouchReset();
        }

        // スキップ
        if (m_UI.Skip == true) {
            Skip();
        }
        
        // 写真撮影
        if (m_UI.PhotoTake == true) {
            // Pausing freezes the stage, lights, movie and character for the photo; touch state is
            // cleared so the photo tap does not drag the stage.
            Pause(true);
            m_UISupport.ScreenShotStart();
            m_ARTouch.TouchReset();
            m_IsScreenShot = true;
        }

        // Once a photo is in progress and the menu no longer reports it complete, the pause and
        // screenshot UI are undone.
        if ((m_IsScreenShot == true) && (m_UI.PhotoComplete == false)) {
            // 写真撮影
            Pause(false);
            m_UISupport.ScreenShotClose();
            m_ARTouch.TouchReset();
            m_IsScreenShot = false;
        }

        // 写真共有
        if (m_UI.PhotoShare == true) {
            m_UISupport.ShareStart();
        }
        
        // もう一回見る
        if (m_UI.EndSelectYes == true) {
            // The restart is delayed until the menu root is inactive, handled by the next block.
            m_RestartWait = true;
        }
        if ((m_RestartWait == true) && (m_UIBase.activeSelf == false)) {
            m_RestartWait = false;
            // ReStart takes effect only in LIVE_ALL_END_WAIT; m_UI.Encore is called either way.
            ReStart();
            m_UI.Encore();
        }

        // おわり
        if (m_UI.EndSelectNo == true) {
            SceneManager.changeScene(SceneManager.enumScene.TITLE);
        }
    }

    // スクリーンショット制御用の公開関数
    public void SShot() {
        // Saves state, substep and time, then enters SS_WAIT. That handler does nothing, so the
        // sequence holds where it was.
        Pause(true);
        m_SaveSceneType = m_SceneType;
        m_SaveSubStep = m_SubStep;
        m_SaveMasterTime = m_MasterTime;
            
        SceneTypeP = SceneType.SS_WAIT;
    }

    // スクリーンショット制御用の公開関数
    public void SShotEnd() {
        Pause(false);
        // Writes the fields directly instead of using SceneTypeP, so the menu mode is not changed
        // and the saved substep is not zeroed.
        m_SceneType = m_SaveSceneType;
        m_SubStep = m_SaveSubStep;
        m_MasterTime = m_SaveMasterTime;
    }

    // スクリーンショット制御用の公開関数
    public bool isSShot() {
        // Screenshots are offered only during the live part.
        return (SceneTypeP == SceneType.LIVE);
    }

    // ポーズ
    public void Pause(bool pause_enable) {
        // Returning on an unchanged value keeps repeated calls from pausing or resuming the movie
        // and motions twice.
        if(m_Pause == pause_enable) {
            return;
        }
        m_Pause = pause_enable;
        if (pause_enable) {
            // Speed 0 freezes the stage's Live clip in place; the light fader, projector tweens,
            // movie and character are paused alongside.
            m_ARStage.GetAnimationState(ARLive_Stage.MotionID.Live).speed = 0.0f;
            m_LightManager.OnAnimation(false);
            m_LightManager.ProjectorRotateActive(false);
            m_Movie.pauseMovie();
            m_ARChara.PauseMotion();
        } else {
            m_ARStage.GetAnimationState(ARLive_Stage.MotionID.Live).speed = 1.0f;
            m_LightManager.OnAnimation(true);
            m_LightManager.ProjectorRotateActive(true);
            m_Movie.resumeMovie();
            m_ARChara.ResumeMotion();
        }
    }

    public void Skip() {
        // Requests made outside the skippable states are dropped instead of being kept for later.
        if (isSkipOk() == true) {
            m_Skip = true;
        }
    }

    /// <summary>
    /// スキップ出来るシーンか確認
    /// </summary>
    public bool isSkipOk() {
        return ((SceneTypeP == SceneType.LIVE_START_COMMENT)
             || (SceneTypeP == SceneType.LIVE)
             || (SceneTypeP == SceneType.LIVE_END_COMMENT));
    }

    /// <summary>
    /// もう一度っぽい
    /// </summary>
    public void ReStart() {
        // Sets a flag that AllEndWait consumes; it is ignored in any other state.
        if (isReStartOk() == true) {
            m_ReStart = true;
        }
    }


    public bool isReStartOk() {
        return (SceneTypeP == SceneType.LIVE_ALL_END_WAIT);
    }

    // ムービーのシーン別ファイル名、SEナンバー設定関数
    private void SetMovieData(int no) {
        // Row is the MakerType value, column the MoveType; for example a maker value of 2 with
        // MT_LIVE gives "movie3.ogv" with sound 8.
        int maker = (int)MakerType;
        if(MakerType == eumMakerType.MakerType_8) {
            m_Movie.setPath(m_sMovieName[maker, no], m_MovieSoundNo[maker, no]);
        } else {
            m_Movie.setPath(m_sMovieName[maker, no], m_MovieSoundNo[maker, no]);
        }
    }

    //************************************************
    // BGMロード開始
    private void LoadStart() {
        // Runs for one frame: it starts loading all BGM, then LoadWait polls every frame until
        // everything is ready.
        m_Sound.loadAllBGM();
        SceneTypeP = SceneType.LOAD_WAIT;
    }

    //************************************************
    // BGMロード待ち
    private void LoadWait() {
        if(m_Sound.isAllReadyToPlay() == true) {
            SceneTypeP = SceneType.AR_WAIT;
        }
    }

    // ARクリア待ち
    private void ArWait() {
        // Fires once the AR view is visible and isAROk is false. The cast relies on MakerType and
        // enmSceneUIType sharing integer values.
        if (ARViewP && (isAROk == false)) {
            ArLiveMenuManager.enmSceneUIType setType = (ArLiveMenuManager.enmSceneUIType)this.MakerType;
            m_UI.SetSceneType(setType);
            m_MovieManager.SetActive(true);
            SceneTypeP = SceneType.AR_LIVE_START;
        }
    }

    // ARライブ開始
    private void ArLiveStart() {
        // BGMストップ
        soundManager.Instance.stopBGM();
        // The stage opens with the BGM stopped and an applause sound, and the start comment movie
        // is loaded but not yet played.
        soundManager.Instance.playSound(soundManager.enmSE.SoupApplause);

        // ムービー設定
        SetMovieData((int)MoveType.MT_COMMENT);

        // ムービーストップ
        m_Movie.PlayStop();

        // Until the comment movie plays, the screens show the dummy material.
        OnScreen(false);

        m_LightManager.ProjectorRotateActive(false);
        // ステージ表示 BG黒
        m_ARStage.drawMainStage(m_LightManager, true, true);
        // ステージアクティブ
        m_ARStage.SetActive(true);
        // ステージを少し開いた状態で一時停止
        m_ARStage.GetAnimationState(ARLive_Stage.MotionID.Screen).speed = 1.0f;
        // Play with speed 0 right after holds the Screen clip at its start; BlackOut substep 1
        // sets the speed back to 1 to open the stage.
        m_ARStage.Play(ARLive_Stage.MotionID.Screen);
        m_ARStage.GetAnimationState(ARLive_Stage.MotionID.Screen).speed = 0.0f;

        // 定数か変数どちらかでBGアルファを保証する
        m_ARStage.SetBackGroundAlpha(0.0f);

        // マスタータイムリセット
        m_MasterTime = 0.0f;

        // AR_LIVE_START + 1 is BLACK_OUT, timed from the m_MasterTime reset just above.
        SceneTypeP = m_SceneType + 1;
    }

    // 画面を黒くする
    private void BlackOut() {
        switch (m_SubStep) {
        case 0:
            // Alpha ramps linearly with m_MasterTime and is clamped on the last frame: at 1 s it
            // is 0.5 * (1 / 2) = 0.25, and after 2 s it is held at 0.5 and the substep advances.
            float alpha = BALCK_OUT_ALPHA * (m_MasterTime / BALCK_OUT_TIME);
            if (m_MasterTime > BALCK_OUT_TIME) {
                alpha = BALCK_OUT_ALPHA;
                m_SubStep++;
            }
            // 背景の黒を遷移させる
            m_ARStage.SetBackGroundAlpha(alpha);
            // Stores the alpha as well as applying it.
            m_ARStage.SetSaveBGAlpha(alpha);
            break;
        case 1:
            // Resumes the Screen clip held in ArLiveStart and restarts the timer for START_WAIT.
            m_ARStage.GetAnimationState(ARLive_Stage.MotionID.Screen).speed = 1.0f;

            m_MasterTime = 0.0f;
            SceneTypeP = m_SceneType + 1;
            break;
        }
    }

    // 画面を黒くして開ききるのを待つ所
    private void StartWait() {
        switch (m_SubStep) {
        case 0:
            // Plays StageFall2 once the current clip is past 0.1 s (or has already stopped). The
            // next substep waits for the stage to finish, plays applause and restarts the timer,
            // and the last holds 5 seconds before the start comment.
            if ((m_ARStage.CurAnimationState.time > 0.1f) || (m_ARStage.IsPlaying == false)) {
            
                soundManager.Instance.playSound(soundManager.enmSE.StageFall2);
                m_SubStep++;
            }
            break;
        case 1:
            if (m_ARStage.IsPlaying == false) {
                m_MasterTime = 0.0f;
                soundManager.Instance.playSound(soundManager.enmSE.Applause);
                m_SubStep++;
            }
            break;
        case 2:
            if (m_MasterTime > 5.0f) {
                SceneTypeP = m_SceneType + 1;
            }
            break;
        }
    }

    // ライブコメント開始
    private void LiveStartComment() {
        // Waits MOVE_WAIT frames, clears the movie clock, starts the movie, then on the following
        // frame shows the screen, turns lights off and hides the character, and finally waits for
        // the movie end or a skip.
        switch (m_SubStep) {
        case 0:
            // 何フレーム後にムービ開始
            m_WaitCnt++;
            if (m_WaitCnt >= MOVE_WAIT) {
                m_WaitCnt = 0;
                m_SubStep++;
            }
            break;
        case 1:
            // ムービ時間リセット
            m_MovieSFrame = 0.0f;
            m_SubStep++;
            break;
        case 2:
            // ムービ開始
            m_Movie.playMovie();
            m_SubStep++;
            break;
        case 3:
            // スクリーン表示
            OnScreen(true);
            // ライト
            m_LightManager.OnAnimation(false);
            m_LightManager.LightActive(false);
            // キャラ消す
            m_ARChara.SetActive(false);
            // キャラアニメ設定
            m_ARChara.PlayMotion(ARLive_Chara.enmMotionID.WAIT);
            m_SubStep++;
            break;
        case 4:
            // ムービー終了待ち
            if(m_Movie.isPlaying() == false) {
                // Clearing m_Skip here keeps the skip block below from running a second time in
                // the same frame. m_SeStep = 1 arms ARLiveStartSE for LiveStart.
                m_Skip = false;
                m_MasterTime = 0.0f;
                m_SeStep = 1;
            
                m_Movie.stopMovie();
                OnScreen(false);
                SceneTypeP = m_SceneType + 1;
            }

            // スキップチェック
            if (m_Skip) {
                m_Skip = false;
                m_MasterTime = 0.0f;
                m_SeStep = 1;

                m_Movie.stopMovie();
                OnScreen(false);
                
                SceneTypeP = m_SceneType + 1;
            }
            break;
        }
    }

    /// <summary>
    /// ARLiveStartSE runs every frame of this state, whatever the substep. The substeps then: wait
    /// 1 s, run the stage's Others clip with the light fader held at frame 0, wait for the stage,
    /// load the live movie, play ModelChange, burst particles after 0.5 s, show the paused
    /// character, start the movie, and next frame start screen, stage, lights, touch and character
    /// together.
    /// </summary>
    private void LiveStart() {
        //******* ここから全てのシーン共通

        ARLiveStartSE();

        //******* ここまで全てのシーン共通

        switch (m_SubStep) {
        case 0:
            // m_MasterTime was reset when the start comment ended, so this waits 1 s from then.
            if(m_MasterTime > PARTICLE_WAIT_SEC) {
                m_SubStep++;
            }
            break;
        case 1:
            // The fader clip is rewound and then frozen with OnAnimation(false), so the lights sit
            // at the clip's first frame until substep 9.
            m_ARStage.Play(ARLive_Stage.MotionID.Others);
            m_LightManager.PlayAnimation("Take 001");
            m_LightManager.StartAnimationFrame();
            m_LightManager.OnAnimation(false);
            m_SubStep++;
            break;
        case 2:
            if(m_ARStage.IsPlaying == false) {
                m_SubStep++;
            }
            break;
        case 3:
            // m_WaitCnt is 0 only on the first frame here, because LiveStartComment reset it, so
            // the movie data is loaded once and the counter then runs to MOVE_WAIT.
            if (m_WaitCnt == 0) {
                // ムービー設定
                SetMovieData((int)MoveType.MT_LIVE);

                // ムービーストップ
                m_Movie.PlayStop();
            }
            m_WaitCnt++;
            if (m_WaitCnt >= MOVE_WAIT) {
                m_WaitCnt = 0;
                m_SubStep++;
            }
            break;
        case 4:
            // The sound plays now, and substep 5 waits PARTICLE_SE_WAIT_SEC (0.5 s) of real frame
            // time before the particles.
            soundManager.Instance.playSound(soundManager.enmSE.ModelChange);
            m_SeWaitTime = 0.0f;
            m_SubStep++;
            break;
        case 5:
            m_SeWaitTime += Time.deltaTime;
            if (m_SeWaitTime >= PARTICLE_SE_WAIT_SEC) {
                m_Particle.Play();
                m_SubStep++;
            }
            break;
        // Once the particle system has played 1 s, the character appears in its LIVE motion but
        // paused, so it starts moving in substep 9 together with the movie screen.
        case 6:
            // パーティクル待ち
            if (m_Particle.time >= PARTICLE_WAIT_SEC) {
                // キャラを現す
                m_ARChara.SetActive(true);
                // キャラアニメ設定 ポーズ
                m_ARChara.PlayMotion(ARLive_Chara.enmMotionID.LIVE);
                m_ARChara.PauseMotion();
                m_SubStep++;
            }
            break;
        case 7:
            // ムービ時間リセット
            m_MovieSFrame = 0.0f;
            m_SubStep++;
            break;
        case 8:
            // ムービ開始
            m_Movie.playMovie();
            m_SubStep++;
            break;
        case 9:
            // スクリーン表示
            OnScreen(true);
            // ステージアニメ開始
            m_ARStage.GetAnimationState(ARLive_Stage.MotionID.Live).speed = 1.0f;
            // The Live clip's speed is set to 1 just before Play because Pause or an earlier
            // LiveEnd may have left it at 0.
            m_ARStage.Play(ARLive_Stage.MotionID.Live);
            // ライト
            m_LightManager.LightActive(true);
            m_LightManager.PlayAnimation("Take 001");
            m_LightManager.StartAnimationFrame();
            m_LightManager.OnAnimation(true);
            m_LightManager.ProjectorRotateActive(true);
            // Switches touch handling to stage-and-light mode, which Live then drives through
            // TouchProc.
            m_ARTouch.ChangeStage(AR_BaseTouch.ViewMode.STAGE_LIGHT, m_ARStage, m_LightManager);
            // キャラIdle再生
            m_ARChara.ResumeMotion();
            m_SubStep++;
            break;
        case 10:
            // The MakerType_8 timer in Live is zeroed as the live part begins.
            SceneTypeP = m_SceneType + 1;
            liveElapsedTime = 0.0f;
            break;
        }
    }

    // ライブ中
    private void Live() {
        // モデル操作
        m_ARTouch.TouchProc(m_ARChara, m_ARStage, m_LightManager);

        // ムービー終了待ち
        if(m_Movie.isPlaying() == false) {
            // Every exit from the live part stops the movie, hides the screen and clears m_Skip,
            // so only one transition to LIVE_END happens per frame.
            m_Skip = false;
            m_Movie.stopMovie();
            OnScreen(false);
            SceneTypeP = m_SceneType + 1;
        }
        // MakerType_8専用調整
        else if(MakerType == eumMakerType.MakerType_8) {
            // For MakerType_8 the live part ends after 17.25 s of liveElapsedTime even while the
            // movie is still playing.
            liveElapsedTime += Time.deltaTime;
            if(liveElapsedTime >= 17.25f) {
                m_Skip = false;
                m_Movie.stopMovie();
                OnScreen(false);
                SceneTypeP = m_SceneType + 1;
            }
        }
        // タッチスタートチェック
        if(m_IsScreenShot == false) {
            // New touches are not started while a photo is in progress.
            if(m_ARTouch.IsTouchStart() == true) {
                m_ARTouch.TouchStart(m_Camera);
            }
        }
        // スキップチェック
        if(m_Skip) {
            m_Skip = false;
            m_Movie.stopMovie();
            OnScreen(false);
            SceneTypeP = m_SceneType + 1;
        }
    }

    private void LiveEnd() {
        // Follows the same pattern as LiveStart: load the end comment movie once (m_WaitCnt is 0
        // on entry), play ModelChange, burst particles, hide the character, freeze the stage and
        // lights, start the movie and show it on a dark stage. LiveStart left m_WaitCnt at 0 when
        // it finished counting.
        switch (m_SubStep) {
        case 0:
            if (m_WaitCnt == 0) {
                // ムービー設定
                SetMovieData((int)MoveType.MT_E_COMMENT);

                // ムービーストップ
                m_Movie.PlayStop();
            }
            m_WaitCnt++;
            if (m_WaitCnt >= MOVE_WAIT) {
                m_WaitCnt = 0;
                m_SubStep++;
            }
            break;
        case 1:
            soundManager.Instance.playSound(soundManager.enmSE.ModelChange);
            m_SeWaitTime = 0.0f;
            m_SubStep++;
            break;
        case 2:
            m_SeWaitTime += Time.deltaTime;
            if (m_SeWaitTime >= PARTICLE_SE_WAIT_SEC) {
                m_Particle.Play();
                m_SubStep++;
            }
            break;
        case 3:
            // パーティクル待ち
            if (m_Particle.time >= PARTICLE_WAIT_SEC) {
                // キャラを消す
                m_ARChara.SetActive(false);
                // キャラアニメ停止
                m_ARStage.GetAnimationState(ARLive_Stage.MotionID.Live).speed = 0.0f;
                // ライト
                m_LightManager.StopAnimation();
                // After stopping the fader, its clip time is moved to the clip length so the
                // lights rest on the last frame.
                m_LightManager.EndAnimationFrame();
                m_LightManager.LightActive(false);
                m_SubStep++;
            }
            break;
        case 4:
            // ムービ時間リセット
            m_MovieSFrame = 0.0f;
            m_SubStep++;
            break;
        case 5:
            // ムービ開始
            m_Movie.playMovie();
            m_SubStep++;
            break;
        case 6:
            // スクリーン表示
            OnScreen(true);
            // ステージ表示 BG黒
            m_ARStage.drawMainStage(m_LightManager, true, true);
            // Called with charaLight true, so ARLive_Stage turns on the character light and turns
            // off the stage light.
            m_SubStep++;
            break;
        case 7:
            SceneTypeP = m_SceneType + 1;
            break;
        }

    }

    // ライブエンドコメント
    private void LiveEndComment() {
        // The movie is left running here; AllEndWait stops it once the menu is recognized.
        if(m_Movie.isPlaying() == false) {
            m_Skip = false;
            SceneTypeP = m_SceneType + 1;
        }

        // スキップ処理
        if(m_Skip) {
            m_Skip = false;
            SceneTypeP = m_SceneType + 1;
        }
    }

    // ライブ終了
    private void AllEndWait() {
        // Waits until CheckUI has the menu recognized with no retry pending, then sets EndFlag,
        // stops the movie and hides the screen. It then waits for ReStart, which returns to
        // AR_LIVE_START for an encore.
        switch (m_SubStep) {
        case 0:
            // マーカが映った時
            if((m_LostUI == false) && (m_UICall == false)) {
                m_SubStep++;
            }
            break;
        case 1:
            m_UI.EndFlag = true;
            m_Movie.stopMovie();
            OnScreen(false);
            m_SubStep++;
            break;
        case 2:
            if(m_ReStart == true) {
                m_ReStart = false;
                SceneTypeP = SceneType.AR_LIVE_START;
            }
            break;
        }
    }

    /// <summary>
    /// Holds the sequence while a screenshot is taken; SShotEnd leaves it by restoring the saved
    /// state.
    /// </summary>
    private void SSWait() {
        // スクリーンショット
        switch (m_SubStep) {
        case 0:
            break;
        }
    }

    // ライブ開始SEまとめ
    private void ARLiveStartSE() {
        // Plays StageFall once the stage's current clip time is above 0 and again after 0.4 s; at
        // m_SeStep 3 nothing more plays until the next start comment resets it to 1.
        switch (m_SeStep) {
        case 1:
            if(m_ARStage.CurAnimationTime > 0.0f) {
                soundManager.Instance.playSound(soundManager.enmSE.StageFall);
                m_SeStep++;
            }
            break;
        case 2:
            if (m_ARStage.CurAnimationTime > 0.4f) {
                soundManager.Instance.playSound(soundManager.enmSE.StageFall);
                m_SeStep++;
            }
            break;
        }
    }

    private void Visible(bool enable) {
    }

    /// <summary>
    /// キャラクターモデルの設定
    /// </summary>
    public override void SetCharaModel(GameObject setChara) {
        // The character gets the shared particle system and stays hidden until LiveStart reveals
        // it.
        m_ARChara.SetCharacter(setChara, m_Particle);
        m_ARChara.SetActive(false);
    }

    /// <summary>
    /// ステージモデルの設定
    /// </summary>
    public override void SetStageModel(GameObject setStage) {
        m_ARStage.Setting(setStage);
        // The Screen clip is started and frozen at speed 0 with the background transparent, the
        // same rest state ArLiveStart sets up.
        m_ARStage.SetBackGroundAlpha(0.0f);   // ステージ表示を初期状態にしておく
        m_ARStage.Play(ARLive_Stage.MotionID.Screen);
        m_ARStage.GetAnimationState(ARLive_Stage.MotionID.Screen).speed = 0.0f;

        // The light manager must be a direct child named "LightManager" of the stage model.
        Transform findObj = setStage.transform.FindChild("LightManager");
        m_LightManager = findObj.GetComponent<ARLive_LightManager>();
    }
}
