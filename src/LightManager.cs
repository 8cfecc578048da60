using UnityEngine;

/// <summary>
/// ステージ照明の基底. The layout sets the light group, the names of the light cones and the fader,
/// whose Animation holds "Take 001".
/// </summary>
public abstract class LightManager : MonoBehaviour
{
	public GameObject AllLightObject;		// ライトオブジェクト
	public string[] m_LightConeList;		// ライトコーンの名前
	public GameObject FaderObject;			// フェーダー

	protected virtual void Start()
	{
	}

	// ライトON,OFF
	public abstract void LightActive(bool bActive);
}
