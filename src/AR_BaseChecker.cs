/*
 * Watches a fixed set of marker targets and, once one is recognized, locks onto it for the rest of
 * the component's life. Start hides every AR_Scene child and its _Free variant under the object
 * named m_ARScenesName, lets SetSceneList_core re-enable and collect the targets, hides their
 * L_Stage and L_Chara children and finds the scene manager named m_ManagerName. Update polls until
 * a target reports recognition, then calls Setting to show that target's stage and character and
 * pass them to the manager. It then deactivates the other targets and from then on mirrors the
 * chosen target's IsShown into the manager's ARViewP.
 */
using UnityEngine;
using System.Collections.Generic;
public class AR_BaseChecker : MonoBehaviour
{
	/// <summary>
	/// Upper bound on the scene indices tried: children AR_Scene0 through AR_Scene7 are looked up,
	/// and any missing one is skipped.
	/// </summary>
	public const int MakerMax = 8 ;

    /// <summary>
    /// Marks that no marker is locked on yet; Update keeps searching while m_ARTargetNumber equals
    /// it.
    /// </summary>
    protected const int TargetNone = -1;

    // AR要素の親名
    public string m_ManagerName;

    // AR要素のシーン名
    public string m_ARScenesName;

	// シーンマネージャー
    private AR_BaseSceneManager m_ARTargetScene;
	protected AR_BaseSceneManager ARManager { get{ return m_ARTargetScene; } }

	// 認識できていたら、何番目のターゲットか保持
    private List<TargetEffector> m_ARTargetList;
	protected List<TargetEffector> ARTargetList { get{ return m_ARTargetList; } }

	// ステージの保持
    private GameObject m_ARTargetStage;
    protected GameObject ARTargetStage{ get{ return m_ARTargetStage; } }

	// キャラの保持
    private GameObject m_ARTargetChara;
    protected GameObject ARTargetChara { get{ return m_ARTargetChara; } }

    // マーカの認識番号
	private int m_ARTargetNumber = TargetNone;
	protected int ARTargetNumber { get{ return m_ARTargetNumber; } }
	
	private void Start()
    {
        m_ARTargetList = new List<TargetEffector>();

        GameObject arScenes = GameObject.Find( m_ARScenesName );

        // まず、シーン全てを非表示にする
        {
            string prefix = "AR_Scene";
            for( int i=0; i<MakerMax; i++ ){
                // Hiding both the plain and _Free variants first means any scene that
                // SetSceneList_core does not add stays inactive.
                Transform sceneTran	= arScenes.transform.FindChild( prefix+i.ToString() );
                Transform sceneTran2	= arScenes.transform.FindChild( prefix+i.ToString()+"_Free" );

                if( sceneTran  != null ){ sceneTran.gameObject.SetActive( false ); }
                if( sceneTran2 != null ){ sceneTran2.gameObject.SetActive( false ); }
            }
        }

        // 各シーン設定取得
        SetSceneList_core( arScenes );

        // 各シーン内の中身を非表示に再設定
        foreach( TargetEffector targetObj in m_ARTargetList ){
            // Stage and character children start hidden so that only the recognized target's
            // children are shown, later, by Setting.
            Transform stageTran = targetObj.transform.FindChild( "L_Stage" );
            Transform charaTran = targetObj.transform.FindChild( "L_Chara" );
            
            if( stageTran != null ){ stageTran.gameObject.SetActive( false ); }
            if( charaTran != null ){ charaTran.gameObject.SetActive( false ); }
        }

        GameObject obj = GameObject.Find( m_ManagerName );
        if( obj != null ){
            m_ARTargetScene = obj.GetComponent<AR_BaseSceneManager>();
        }
    }

    private void Update()
    {
        if( m_ARTargetNumber == TargetNone )
        {
            // 認識されているマーカーを探す
            m_ARTargetNumber = GetRecognitionMaker();
			
			// まだ認識できていない状態。例外とする
            if( m_ARTargetNumber == TargetNone ){ return; }
            
            // 認識セッティング
			Setting();
            
			// After lock-on the other targets are deactivated, and GetRecognitionMaker is not
			// called again, so the chosen target cannot change.
			for( int i=0; i<m_ARTargetList.Count; i++ ){
                if( i != m_ARTargetNumber ){
                    m_ARTargetList[i].gameObject.SetActive( false );
                }
            }
        }
        
        // Runs every frame after lock-on; the manager's ARViewP is written only when it differs
        // from the target's IsShown.
        TargetEffector target = m_ARTargetList[m_ARTargetNumber];
        
        // 入れ替わっていたら入れ替える
        if( m_ARTargetScene != null )
        {
            if( m_ARTargetScene.ARViewP != target.IsShown ){
                m_ARTargetScene.ARViewP = target.IsShown;
            }
        }
    }

    /// <summary>
    /// Overridable step run once at lock-on; it calls the scene manager without a check, so the
    /// manager must have been found in Start.
    /// </summary>
    protected virtual void Setting()
    {
        GameObject target = m_ARTargetList[m_ARTargetNumber].gameObject;

        Transform stageTran = target.transform.FindChild( "L_Stage" );
        Transform charaTran = target.transform.FindChild( "L_Chara" );

        if( stageTran != null )
        {
            m_ARTargetStage = stageTran.gameObject;
            m_ARTargetStage.SetActive( true );
            m_ARTargetScene.SetStageModel( m_ARTargetStage );
        }
        
        if( charaTran != null )
        {
            m_ARTargetChara = charaTran.gameObject;
            m_ARTargetChara.SetActive( true );
            m_ARTargetScene.SetCharaModel( m_ARTargetChara );
        }
        
        AR_BaseSceneManager.eumMakerType makerType = AR_BaseSceneManager.eumMakerType.MakerType_1;
        // Maps the target's scene name to a maker type, e.g. an AR_Scene3 target sends
        // MakerType_4; any name outside AR_Scene0 to AR_Scene7 keeps the default MakerType_1.
        switch( target.name )
        {
            case "AR_Scene0":   makerType = AR_BaseSceneManager.eumMakerType.MakerType_1; break;
            case "AR_Scene1":   makerType = AR_BaseSceneManager.eumMakerType.MakerType_2; break;
            case "AR_Scene2":   makerType = AR_BaseSceneManager.eumMakerType.MakerType_3; break;
            case "AR_Scene3":   makerType = AR_BaseSceneManager.eumMakerType.MakerType_4; break;
            case "AR_Scene4":   makerType = AR_BaseSceneManager.eumMakerType.MakerType_5; break;
            case "AR_Scene5":   makerType = AR_BaseSceneManager.eumMakerType.MakerType_6; break;
            case "AR_Scene6":   makerType = AR_BaseSceneManager.eumMakerType.MakerType_7; break;
            case "AR_Scene7":   makerType = AR_BaseSceneManager.eumMakerType.MakerType_8; break;
        }

        m_ARTargetScene.SetMakerType( makerType );
    }
    
    /// <summary>
    /// Overridable so a subclass can choose which scenes become targets; this version re-activates
    /// each AR_Scene{i} that exists and adds its TargetEffector in index order.
    /// </summary>
    protected virtual void SetSceneList_core( GameObject arScenes ){
		string prefix = "AR_Scene";
        for( int i=0; i<MakerMax; i++ ){
            string sceneName = prefix + i.ToString();
            
            Transform sceneTran = arScenes.transform.FindChild( sceneName );
            
            if( sceneTran != null ){
                sceneTran.gameObject.SetActive( true );
                m_ARTargetList.Add( sceneTran.GetComponent<TargetEffector>() );
            }
        }
    }
    
	// マーカーが認識できているかどうかチェック
    private int GetRecognitionMaker()
    {
        // Returns the lowest index whose result reports recognition, so if two markers are seen on
        // the same frame the earlier list entry wins.
        for( int idx=0; idx<m_ARTargetList.Count; idx++ )
        {
            if( m_ARTargetList[idx].result_.isRecognized_ ){
                return idx;
            }
        }

        return TargetNone;
    }
}
