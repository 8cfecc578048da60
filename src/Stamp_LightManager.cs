/*
 * Light controller for the stamp stage. Start matches the names in m_LightConeList against
 * LightMark children to build m_LightCone, moves the cones to the Light layer, and collects every
 * TweenRotation under the light root. The other methods drive the fader object's default animation
 * clip and toggle the cones and projector rotation. StampManager calls PlayAnimation, then
 * StartAnimationFrame, then OnAnimation to start or hold the take from frame 0.
 */
using UnityEngine;

public class Stamp_LightManager : LightManager
{
	public GameObject StageLight{get{return m_StageLight;}}
	private GameObject m_StageLight;
	
	private GameObject[] m_LightCone;	//ライトコーン
	private TweenRotation[] m_ProjectorRotate;
	
	protected override void Start()
	{
		base.Start();
		
		//ライトコーンの取得
		LightMark[] lightMarkList = AllLightObject.GetComponentsInChildren<LightMark>();
		
		//注視点の名称比較
		m_LightCone = new GameObject[m_LightConeList.Length];
		for(int i = 0; i < m_LightConeList.Length; ++i)
		{
			for(int j = 0; j < lightMarkList.Length; ++j)
			{
				// The first LightMark whose object name equals the listed name is used. A name
				// with no match leaves a null entry, which LightActive and ChangeLightLayer skip.
				if(m_LightConeList[i] != lightMarkList[j].gameObject.name)continue;
				m_LightCone[i] = lightMarkList[j].gameObject;
				break;
			}
		}
		
		//配列へ設定
		ChangeLightLayer();
		
		//プロジェクターの回転を取得
		m_ProjectorRotate = AllLightObject.GetComponentsInChildren<TweenRotation>();
		
		//ライトを取得
		Transform child = transform.FindChild("Directional light");
		// The directional light is optional; without it StageLight stays null.
		if(child != null)
		{
			m_StageLight = child.gameObject;
		}
	}
	
	/// <summary>
	/// アニメーション再生処理
	/// </summary>
	/// <param name="playName">Play name.</param>
	public void PlayAnimation(string playName)
	{
		FaderObject.animation.Play(playName);
	}
	
	/// <summary>
	/// アニメーション一時停止
	/// </summary>
	public void StopAnimation()
	{
		FaderObject.animation.Stop();
	}
	/// <summary>
	/// アニメーション開始フレームセット
	/// </summary>
	public void StartAnimationFrame()
	{
		FaderObject.animation[FaderObject.animation.clip.name].time = 0f;
	}
	/// <summary>
	/// アニメーション終了フレームセット
	/// </summary>
	public void EndAnimationFrame()
	{	
		// Sets the default clip's time to its length, the last frame.
		FaderObject.animation[FaderObject.animation.clip.name].time = FaderObject.animation[FaderObject.animation.clip.name].length;
	}
	/// <summary>
	/// アニメーション動作
	/// </summary>
	/// <param name="bOn">On.</param>
	public void OnAnimation(bool bOn)
	{
		AnimationState animState = FaderObject.animation[FaderObject.animation.clip.name];
		if(bOn)
		{
			animState.speed = 1f;
		}
		else
		{
			// Speed 0 pauses the clip at its current time instead of stopping it.
			animState.speed = 0f;
		}
	}
	
	/// <summary>
	/// ライトコーンセット
	/// </summary>
	public override void LightActive(bool bActive)
	{
		foreach(GameObject obj in m_LightCone)
		{
			if(obj)obj.SetActive(bActive);
		}
	}
	/// <summary>
	/// プロジェクターの回転の有効・無効切り替え
	/// </summary>
	public void ProjectorRotateActive(bool bActive)
	{
		foreach(TweenRotation obj in m_ProjectorRotate)
		{
			obj.enabled = bActive;
		}
	}
	
	/// <summary>
	/// ライトの配列に設定
	/// </summary>
	public void ChangeLightLayer()
	{
		int lightLayer = LayerMask.NameToLayer("Light");
		foreach(GameObject obj in m_LightCone)
		{
			if(obj == null)continue;
			obj.layer = lightLayer;
		}
	}
}
