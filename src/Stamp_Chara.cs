/*
 * Character wrapper for the stamp scene with a single dance motion. Play stores the motion index
 * and plays the clip named at that index through the base PlayMotion. ChangeNextMotion plays the
 * advent effect and the model change sound, then steps to the next name, wrapping to 0 at the end
 * of the list.
 */
using UnityEngine;

public class Stamp_Chara : AR_BaseCharacter
{
	//==============================================================================================
	//列挙型
	//==============================================================================================
	
	/// <summary>
	/// モーションID.
	/// </summary>
	public enum enmMotionID
	{
		Live = 0,		//ライブ
	}
	/// <summary>
	/// Indexed by enmMotionID, so each enum value needs a name at the same position.
	/// </summary>
	private readonly string[] CHARA_MOTION_NAMES = 
	{
		"anim_dance",			//ライブ
	};
	
	//==============================================================================================
	//メンバ変数
	//==============================================================================================
	
	private int m_CurMotionNum;					//再生中のモーション番号
	
	//==============================================================================================
	//メソッド
	//==============================================================================================
	
	/// <summary>
	/// モーション再生
	/// </summary>
	public void Play(Stamp_Chara.enmMotionID playMotionID)
	{
		//再生しているモーションのを更新
		m_CurMotionNum = (int)playMotionID;
		
		//不正なモーションへの指定がないか確  認し、必要に応じて変換
		ChackFraudMotion();
		//アニメーション再生
		PlayMotion(CHARA_MOTION_NAMES[m_CurMotionNum]);
	}
	
	/// <summary>
	/// 表モーション切り替え
	/// </summary>
	public void ChangeNextMotion()
	{
		//パーティクル出現
		AdventEffect();
		
		//SE再生
		clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.ModelChange);
		
		//アニメーションクリップ番号更新
		++m_CurMotionNum;
		// Wraps at the list length. With one name, 0 + 1 = 1 equals the length and goes back to 0,
		// so anim_dance plays again.
		if(m_CurMotionNum == CHARA_MOTION_NAMES.Length)
		{
			m_CurMotionNum = 0;
		}
		
		//不正なモーションへの指定がないか確  認し、必要に応じて変換
		ChackFraudMotion();
		
		//アニメーション再生
		PlayMotion(CHARA_MOTION_NAMES[m_CurMotionNum]);
	}
	
	//--------------------
	// 内部メソッド
	//--------------------
	
	/// <summary>
	/// 不正なモーションへの指定がないか確認し、必要に応じて変換
	/// </summary>
	private void ChackFraudMotion()
	{
	}
}
