/*
 * Stage for the stamp scene. After the base setup it finds two screen objects under the live stage
 * by path and puts the background on the Light layer. SetScreen gives both screens the same
 * material, which StampManager swaps between the movie and a dummy.
 */
using UnityEngine;

public class Stamp_Stage : AR_BaseStage
{
	const string SCREEN_1_PASS = "stage/screen/screen1";
	const string SCREEN_2_PASS = "stage/screen/screen 1";
	
	private GameObject m_Screen1;
	private GameObject m_Screen2;
	public override void Setting(GameObject stageObject)
	{
		base.Setting(stageObject);
		Transform findScreen1 = Live.transform.FindChild(SCREEN_1_PASS);
		Transform findScreen2 = Live.transform.FindChild(SCREEN_2_PASS);
		// Both paths must exist under Live, since the found transforms are used without a null
		// check.
		m_Screen1 = findScreen1.gameObject;
		m_Screen2 = findScreen2.gameObject;
		
		//AR撮影ライトカメラセット
		int lightLayer = LayerMask.NameToLayer("Light");
		BackGround.layer = lightLayer;
	}
	
	/// <summary>
	/// 撮影ライト使用ライブステージ描画
	/// </summary>
	public override void drawMainStage(LightManager lightManager, bool enable, bool charaLight = false)
	{
		base.drawMainStage(lightManager, enable, charaLight);
	}
	/// <summary>
	/// モニターの設定
	/// </summary>
	/// <param name="setScreenMaterial">Set screen material.</param>
	public void SetScreen(Material setScreenMaterial)
	{
		m_Screen1.renderer.material = setScreenMaterial;
		m_Screen2.renderer.material = setScreenMaterial;
	}
	
	/// <summary>
	/// 表示か非表示かをアクティブで決める
	/// </summary>
	public void SetActive(bool enable)
	{
		Live.SetActive(enable);
	}
}
