/*
 * Turns a single-finger touch into a delayed view-mode change for the AR stage. IsTouchStart
 * admits a touch only when exactly one finger is down, the cooldown has run out and the previous
 * touch has been released. TouchStart then arms both counters. Each frame, UpdateWaitFrame counts
 * the cooldown down and clears the release check once no finger remains. TouchProc counts the
 * pre-wait down and calls TouchExec when it expires, which by default cycles STAGE_LIGHT, STAGE,
 * NONE, STAGE_R.
 */
using UnityEngine;

public class AR_BaseTouch
{
    /// <summary>
    /// Both counts are in calls, not seconds: with one UpdateWaitFrame and one TouchProc per frame,
    /// a touch runs TouchExec on the tenth TouchProc and blocks new touches for 10 frames.
    /// </summary>
    private const int TOUCH_WAIT_FRAME		= 10;
	private const int TOUCH_PRE_WAIT_FRAME	= 10;
	
	public enum ViewMode
	{
		STAGE_LIGHT	= 0,
		STAGE		= 1,
		NONE		= 2,
		STAGE_R		= 3,
	}
	private ViewMode m_ViewMode;
	
	private int m_TouchWait;
	private int m_TouchPreWait;
	private bool m_TouchFlag;
    private bool m_TouchCheck;
	
	// インスタンス生成
	public AR_BaseTouch()
	{
		m_ViewMode		= ViewMode.STAGE_LIGHT;
		m_TouchWait		= 0;
		m_TouchPreWait	= 0;
		m_TouchFlag		= false;
        m_TouchCheck    = false;
	}
    
    protected ViewMode GetViewMode
    {
        get{ return m_ViewMode; }
    }

    public void UpdateWaitFrame()
    {
        // The cooldown must reach zero before the release check is looked at, so a finger that
        // stays down keeps m_TouchCheck set and blocks IsTouchStart until it lifts.
        if( m_TouchWait > 0 ){
            m_TouchWait--;
            if( m_TouchWait <= 0 ){
                m_TouchWait = 0;
            }
        }else if( m_TouchCheck ){
            if( Input.touchCount == 0 ){
                m_TouchCheck = false;
            }
        }
    }

	// タッチ入力処理
	public void TouchProc( AR_BaseCharacter arChara, AR_BaseStage arStage,
                           LightManager lightManager )
	{
		if( !m_TouchFlag ){ return; }
		
		m_TouchPreWait--;
		if( m_TouchPreWait > 0 ){ return; }
		
		m_TouchFlag		= false;
		m_TouchPreWait	= 0;
		
		TouchExec( arChara, arStage, lightManager );
	}

    // タッチスタートを開始するか
    public virtual bool IsTouchStart()
    {
        if( Input.touchCount != 1 ){
            return false;
        }
        
        if( m_TouchWait > 0 ){
            return false;
        }
        
        if( m_TouchCheck )
        {
            return false;
        }
        
        return true;
    }
    
	/**
	 * タッチスタート
	 * @derect 具象クラスで使用されることを想定しているため、使われる処理を入れておく
	 */
	public virtual void TouchStart( GameObject targetCamera )
	{
		m_TouchWait		= TOUCH_WAIT_FRAME;
		m_TouchPreWait	= TOUCH_PRE_WAIT_FRAME;
		
		m_TouchFlag = true;
        m_TouchCheck = true;
	}
    /// <summary>
    /// Cancels a pending touch without running it, but still starts the cooldown and waits for
    /// release, as a real touch does.
    /// </summary>
    public virtual void TouchReset()
    {
        m_TouchWait     = TOUCH_WAIT_FRAME;
		m_TouchPreWait  = 0;
		
		m_TouchFlag     = false;
        m_TouchCheck    = true;
    }
	
	/**
	 * タッチ実行
	 * @derect 具象クラスで使用されることを想定しているため、使われる処理を入れておく
	 */
	public virtual void TouchExec( AR_BaseCharacter arChara, AR_BaseStage arStage, LightManager lightManager )
	{
		TouchExec_Stage( arStage, lightManager );
	}

	// ステージタッチ処理
    protected void TouchExec_Stage( AR_BaseStage arStage, LightManager lightManager )
    {
        // Each touch advances one step in the cycle; e.g. starting from STAGE_LIGHT, four touches
        // return to STAGE_LIGHT.
        switch( m_ViewMode )
		{
		case ViewMode.STAGE_LIGHT:	m_ViewMode = ViewMode.STAGE;		break;
		case ViewMode.STAGE:		m_ViewMode = ViewMode.NONE;			break;
		case ViewMode.NONE:			m_ViewMode = ViewMode.STAGE_R;		break;
		case ViewMode.STAGE_R:		m_ViewMode = ViewMode.STAGE_LIGHT;	break;
		}
        ChangeStage( m_ViewMode, arStage, lightManager );
	}
    
    // ビューモード変更
    public void ChangeStage( ViewMode setMode, AR_BaseStage arStage, LightManager lightManager )
    {
        // NONE leaves the light manager untouched, so the lights keep whatever state the previous
        // mode set.
        m_ViewMode = setMode;
        switch( m_ViewMode )
		{
		case ViewMode.STAGE_LIGHT:
            // ステージのみ 明るい
            // メインステージとライトあり
            arStage.drawMainStage( lightManager, true, false );
            lightManager.LightActive( true );
		    break;
		case ViewMode.STAGE:
            // ステージのみ おとなしめ
            // メインステージあり、ライトOFF
            arStage.drawMainStage( lightManager, true, false );
            lightManager.LightActive( false );
		    break;
		case ViewMode.NONE:
            // ステージ非表示
            arStage.drawMainStage( lightManager, false,false );
		    break;
		case ViewMode.STAGE_R:
            // ステージのみ おとなしめ
            // メインステージあり、ライトOFF
            arStage.drawMainStage( lightManager, true, false );
            lightManager.LightActive( false );
		    break;
		}
    }
}
