/*
 * Controls a stage model's animation, visibility and background transparency. Setting must run
 * first: it finds the stage2 child, takes its StageCtrl, registers this object with it and finds
 * BackGround under stage2/stage. Every other member dereferences those references. Play records
 * the current MotionID, which then selects the clip used by SetAnimationSpeed and
 * CurAnimationState.
 */
using UnityEngine;

public class AR_BaseStage
{
    private const string STAGE_NAME			= "stage2";
	private const string MAIN_STAGE_NAME	= "stage";
	private const string BACKGROUND_NAME	= "BackGround";

	// モーションと時間
    public enum MotionID
    {
        Screen = 0,
        Others,
        All,
        Live,
        
    }
	/// <summary>
	/// Indexed by (int)MotionID, so the entries must stay in enum order; e.g. MotionID.Live (3)
	/// plays anim_stage.
	/// </summary>
	private readonly string[] MOTION_NAMES =
	{
		"screen",
		"others",
		"all",
		"anim_stage"
	};

	// ステージ
    private GameObject m_LiveStage;

    private GameObject m_BackGround;
    private StageCtrl m_StageCtrl;

    private bool m_MainStageDraw = true;

    /// <summary>
    /// Holds the enum default Screen until Play is called, so calling SetAnimationSpeed before any
    /// Play changes the screen clip's speed.
    /// </summary>
    private MotionID m_MotionID;

    private float m_SaveBGAlpha;

    public AR_BaseStage(){
    }

    public GameObject Live{
        get{ return m_LiveStage; }
    }
    public GameObject BackGround{
        get{ return m_BackGround; }
    }
    public StageCtrl StageCtrl{
        get{ return m_StageCtrl; }
    }
    
    public bool IsPlaying {
        get{ return m_LiveStage.animation.isPlaying; }
    }
    public float CurAnimationTime{
        get{ return CurAnimationState.time; }
    }
    public AnimationState CurAnimationState{
        get{ return GetAnimationState( m_MotionID ); }
    }
    public float SaveBGAlpha{
        get{ return m_SaveBGAlpha; }
    }
    
    public Animation GetAnimation()
    {
        return m_LiveStage.animation;
    }
    public AnimationState GetAnimationState( MotionID motionID )
    {
        return GetAnimation()[MOTION_NAMES[(int)motionID]];
    }
    public void SetSaveBGAlpha( float setSaveBGAlpha )
    {
        m_SaveBGAlpha = setSaveBGAlpha;
    }

	// セット
    public virtual void Setting( GameObject stageObject )
    {
        Transform stageTran = stageObject.transform.FindChild( STAGE_NAME );
        m_LiveStage		= stageTran.gameObject;
        m_StageCtrl		= m_LiveStage.GetComponent<StageCtrl>();
		m_StageCtrl.SetArStage( this );
		
		// 背景取得
        Transform mainstage			= stageTran.FindChild( MAIN_STAGE_NAME );
        Transform backgroundTran	= mainstage.FindChild( BACKGROUND_NAME );
        m_BackGround				= backgroundTran.gameObject;
    }

	// メインのステージ再描画フラグ
    public virtual void drawMainStage( LightManager lightManager, bool enable, bool charaLight=false )
    {
        m_MainStageDraw = enable;
        
        Hide( !enable );
    }

	// ステージ非表示
    public void Hide( bool enable )
    {
        m_StageCtrl.Hide( enable );
    }

	// 再生
    public void Play( MotionID playID )
    {
        m_MotionID = playID;
        string motionName	= MOTION_NAMES[(int)m_MotionID];
        m_LiveStage.animation.Play( motionName );
    }
    
    public void SetAnimationSpeed( float setSpeed )
    {
        string motionName	= MOTION_NAMES[(int)m_MotionID];
        m_LiveStage.animation[motionName].speed = setSpeed;
    }

    public void SetBackGroundAlpha( float setAlpha )
    {
        // Renderer.material gives this object its own material instance, so writing _Alpha does
        // not change other objects that share the material asset.
        m_BackGround.GetComponent<Renderer>().material.SetFloat( "_Alpha", setAlpha );
    }
    public float GetBackGroundAlpha( )
    {
        return m_BackGround.GetComponent<Renderer>().material.GetFloat( "_Alpha" );
    }
	
	// ステージ表示非表示設定
    public void SetActive( bool enable )
    {
        m_LiveStage.SetActive( enable );
    }
}
