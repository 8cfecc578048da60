/*
 * Records, through Unity's OnBecameVisible and OnBecameInvisible callbacks, whether its renderer
 * is seen by any camera, and exposes this as IsOutofScreen. Start finds a renderer on the object
 * or its children and turns the SphereCollider off. Update follows changes in the renderer's
 * enabled state.
 */
using UnityEngine;

public class AR_Dummy : MonoBehaviour {
	const float		CHARA_SCALE 	= 20.0f;

	Renderer m_Renderer;
	bool m_bRender;
	bool m_bOutofScreen;	// Screen out flag
	bool m_bLost;
	float m_ScaleRate;

	bool m_bPopEffect = true;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		// Falls back to the first renderer among the children when the object has none of its own.
		m_Renderer = GetComponent<Renderer>();
		if(m_Renderer == null) {
			m_Renderer = GetComponentInChildren<Renderer>();
		}
		// colliderの設定
		// コライダを無条件に一度オフ
		SetColliderEnable(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(m_Renderer != null) {
			// Acts only on a change of the renderer's enabled flag, not on every frame it is on.
			if(m_bRender != m_Renderer.enabled) {
				m_bRender = m_Renderer.enabled;
				if(m_bRender) {
					if(m_bLost == false) {
						if(m_bPopEffect) {
							m_bPopEffect = false;
						}
					}
					else {
						m_bLost = false;
					}
				}
				else {
				}
			}
		}

		if(m_bRender) {
			if(m_ScaleRate < CHARA_SCALE) {
			}
		}
	}

	void OnBecameVisible() {
		m_bOutofScreen = false;
	}

	/// <summary>
	/// Remains false until Unity reports the renderer invisible to every camera.
	/// </summary>
	void OnBecameInvisible() {
		m_bOutofScreen = true;
	}

	// Outof screen public property
	public bool IsOutofScreen {
		get {
			return m_bOutofScreen;
		}
	}

	public void SetColliderEnable(bool bEnable) {
		// Does nothing when the object has no SphereCollider.
		SphereCollider col = gameObject.GetComponent<SphereCollider>();
		if(col) {
			col.enabled = bEnable;
		}
	}
}
