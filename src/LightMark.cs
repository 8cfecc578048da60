using UnityEngine;

/// <summary>
/// ライトコーンの目印. LightManager finds the cones of m_LightConeList by this component.
/// </summary>
public class LightMark : MonoBehaviour
{
}
