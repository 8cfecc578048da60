/*
 * Touch handler for the stamp scene: touch start is passed to AR_BaseTouch, and the per-frame
 * touch step does nothing here.
 */
using UnityEngine;

/// <summary>
/// スタンプタッチクラス
/// </summary>
public class Stamp_Touch : AR_BaseTouch
{
	
	//キャラクタータッチ用コールバック
	private const string TOUCH_COLL_NAME_CHARA = "TouchBox_Chara";			//キャラクタのタッチ範囲のオブジェクト
	
	private bool m_IsCharaTouch;			//タッチしているかどうかのフラグ
	
	/// <summary>
	/// タッチ開始
	/// </summary>
	public override void TouchStart(GameObject targetCamera)
	{
		base.TouchStart(targetCamera);
	}
	
	public override void TouchExec(AR_BaseCharacter arChara , AR_BaseStage arStage, LightManager lightManager)
	{
	}
}
