/*
 * Binds the stamp scene's stage and character objects to the AR target chosen by the base checker,
 * and hides or reveals the targets around the download step. Setting reparents both objects under
 * the selected target, hands them to ARManager and reports maker type 1. SetSceneList_core hides
 * every target and both objects after the base setup, and SetMakerOn shows the targets again.
 */
using UnityEngine;

//--------------------------
// Stampシーン判定クラス
//--------------------------
public class Stamp_ARChecker : AR_BaseChecker {

	public GameObject m_L_Chara;		//表示するキャラクター
	public GameObject m_L_Stage;		//表示する背景

	//==============================================================================================
	// initialize
	//==============================================================================================
	
	/// <summary>
	/// 設定
	/// </summary>
	protected override void Setting()
	{
		//対象オブジェクトの決定
		GameObject nearestTarget = ARTargetList[ARTargetNumber].gameObject;
		//ターゲットオブジェクトを指定の親下へ移動
		m_L_Stage.transform.parent = nearestTarget.transform;
		// Both objects are moved under the chosen target so they follow its transform.
		m_L_Chara.transform.parent = nearestTarget.transform;
		
		Transform stage = m_L_Stage.transform;
		Transform character = m_L_Chara.transform;
		
		//オブジェクトを表示・非表示
		if(stage)ARManager.SetStageModel(stage.gameObject);
		// Each model is only passed on when its transform exists.
		if(character)ARManager.SetCharaModel(character.gameObject);

		AR_BaseSceneManager.eumMakerType mode = AR_BaseSceneManager.eumMakerType.MakerType_1;
		ARManager.SetMakerType(mode);
	}


	//==============================================================================================
	// function
	//==============================================================================================

	/// <summary>
	/// モデルのActive切り替え処理
	/// </summary>
	public void SetActive(bool bActive)
	{
		m_L_Stage.SetActive(bActive);
		m_L_Chara.SetActive(bActive);
	}

	/// <summary>
	/// シーンリスト設定
	/// </summary>
	/// <param name="arScenes">Ar scenes.</param>
	protected override void SetSceneList_core(GameObject arScenes)
	{
		base.SetSceneList_core(arScenes);
		//AR撮影対象を非表示に
		for(int i = 0; i < ARTargetList.Count; i++)
		{
			ARTargetList[i].gameObject.SetActive(false);
		}
		
		m_L_Chara.SetActive(false);
		m_L_Stage.SetActive(false);
	}


	//----------スタンプ処理----------

	private bool m_IsFreeMaker;			//他スタンプ・撮影モードへ移行したかどうか

	/// <summary>
	/// METARSTART処理
	/// </summary>
	public void SetMakerOn()
	{
		// Called from StampManager once the sound data is ready, turning back on the targets
		// hidden in SetSceneList_core.
		for(int i = 0; i < ARTargetList.Count; i++)
		{
			ARTargetList[i].gameObject.SetActive(true);
		}
	}
	//-------------------------------
}
