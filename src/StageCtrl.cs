/*
 * Hides and shows a stage in two timed phases by scaling its transform. Hiding first flattens Y to
 * zero over m_scale_speed seconds, then shrinks X and Z over m_scale_speed2. Showing runs these
 * phases in reverse, and the background alpha is restored only at the end. Hide sets the
 * direction, Update advances m_scale_time, and nothing moves until SetArStage has supplied a
 * stage.
 */
using UnityEngine;

public class StageCtrl : MonoBehaviour
{
	private float		m_base_scale = 100.0f;
	private	int			m_scale = 0;
	private float		m_scale_time = 0.0f;
	private int			m_scale_step = 0;
	private float		m_scale_speed = 0.25f;
	private float		m_scale_speed2 = 0.1f;
	private bool		m_Hide;
	private bool		m_IsAnimation;

	private AR_BaseStage	m_ArStage;

	// Use this for initialization
	void Start()
	{
		// Starting time at m_scale_speed gives a Y ratio of 1, so the first hide begins from full
		// size.
		m_scale_time = m_scale_speed;
		// The X scale becomes the target for every axis, including Y.
		m_base_scale = gameObject.transform.localScale.x;
	}
	
	// Update is called once per frame
	void Update()
	{
		if( m_ArStage == null ) return;

		// m_scale is -1, 0 or 1, so time runs backward while hiding; at 0.25 seconds and 60 fps, Y
		// reaches 0 after about 15 frames.
		if (m_scale != 0)
			m_scale_time += Time.deltaTime * m_scale;
		
		if (m_scale < 0)
			ScaleDown();
		else if (m_scale > 0)
			ScaleUp();
	}

	public void	SetArStage( AR_BaseStage arStage ) { m_ArStage = arStage; }

	// 表示非表示が実行されているか
	public bool	isHide
	{
		get { return m_Hide; }
	}
	
	// 表示非表示のアニメーション実行中か
	public bool	isAnimation
	{
		get { return m_IsAnimation; }
	}
	
	/// <summary>
	/// 非表示にするかの設定
	/// </summary>
	/// <param name='enable'>
	/// true : 非表示	false : 表示
	/// </param>
	public void	Hide(bool enable)
	{
		// Only the direction changes, so reversing mid-animation continues from the current time
		// and step.
		m_Hide = enable;
		if( enable )
		{
			m_scale = -1;
		}
		else
		{
			m_scale = 1;
		}
		
		m_IsAnimation = true;
	}
	
	private void ScaleDown()
	{
		m_IsAnimation = true;

		switch( m_scale_step )
		{
		case 0:
			m_ArStage.SetBackGroundAlpha( 0.0f );
			// For example, with time at 0.125 and speed at 0.25, Y becomes half of the base scale.
			float		y = m_base_scale * (m_scale_time/m_scale_speed);
			if( m_scale_time <= 0 ) {
				y = 0.0f;
				m_scale_time = m_scale_speed2;
				m_scale_step ++;
			}
			Vector3		v = new Vector3( gameObject.transform.localScale.x, y, gameObject.transform.localScale.z );
			gameObject.transform.localScale = v;
			break;
		case 1:
			float		x = m_base_scale * (m_scale_time/m_scale_speed2);
			if( m_scale_time <= 0 ) {
				x = 0.0f;
				m_scale_time = 0.0f;
				m_scale = 0;
				m_IsAnimation = false;
			}
			Vector3		v2 = new Vector3( x, gameObject.transform.localScale.y, x );
			gameObject.transform.localScale = v2;
			break;
		}
	}
	
	private void ScaleUp()
	{
		m_IsAnimation = true;
		
		switch( m_scale_step )
		{
			case 0:
				float y = m_base_scale * (m_scale_time/m_scale_speed);
				if( m_scale_time >= m_scale_speed ) {
					y = m_base_scale;
					m_scale_time = m_scale_speed;
					m_scale = 0;
					m_IsAnimation = false;
					// The saved background alpha returns only once Y is fully restored, which is
					// the last phase of showing.
					m_ArStage.SetBackGroundAlpha( m_ArStage.SaveBGAlpha );
				}
				Vector3 v = new Vector3( gameObject.transform.localScale.x, y, gameObject.transform.localScale.z );
				gameObject.transform.localScale = v;
				break;
			case 1:
				float x = m_base_scale * (m_scale_time/m_scale_speed2);
				if( m_scale_time >= m_scale_speed2 ) {
					x = m_base_scale;
					m_scale_time = 0.0f;
					// Steps back to phase 0 with time at 0, so Y grows from flat next.
					m_scale_step --;
				}
				Vector3 v2 = new Vector3( x, gameObject.transform.localScale.y, x );
				gameObject.transform.localScale = v2;
				break;
		}
	}
}
