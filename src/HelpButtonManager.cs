/*
 * Drives the help screen's left, right and OK buttons from the page UICenterOnChild has centered.
 * Update compares the centered page with firstPanel and endPanel. Only when that result changes
 * does it show, enable or disable a button and queue its in or out clip. The OK button appears
 * only on the last page, after scrolling settles and no touch is active. setPanelScale and
 * resetPanelScale choose the first and last pages.
 */
using UnityEngine;

/// <summary>
/// ArヘルプボタンUI管理
/// </summary>

//メニューヘルプボタン管理
public class HelpButtonManager : MonoBehaviour 
{
	//現在の中央位置
	public UICenterOnChild uiCenter;
	public GameObject firstPanel;
	public GameObject endPanel;

	private UIGrid m_grid;
	private Transform m_pcButtonL;
	private Transform m_pcButtonR;
	private Transform m_pcButtonOK;
	/// <summary>
	/// isFirst is true while firstPanel is centered, and isEnd while endPanel is. Together they
	/// make Update react to changes only.
	/// </summary>
	private bool isFirst;
	private bool isEnd;
	/// <summary>
	/// Whether the OK button is currently shown as enabled.
	/// </summary>
	private bool okButtonEnable = true;

	/// <summary>
	/// min and max index the grid's children. Both end flags are set as if both ends were centered,
	/// so the next Update plays the in clip for each arrow whose end is not centered. Example: with
	/// pages 0 to 2 centered on 0, only the right arrow appears, and OK is disabled.
	/// </summary>
	public void setPanelScale(int min, int max)
	{
		uiCenter.Recenter();
		firstPanel = m_grid.GetChild(min).gameObject;
		endPanel = m_grid.GetChild(max).gameObject;
		m_pcButtonL.GetComponent<UIButton>().isEnabled = true;
		m_pcButtonR.GetComponent<UIButton>().isEnabled = true;
		m_pcButtonOK.GetComponent<UIButton>().isEnabled = true;
		m_pcButtonL.gameObject.SetActive(false);
		m_pcButtonR.gameObject.SetActive(false);
		isFirst = true;
		isEnd = true;
		okButtonEnable = true;
	}

	/// <summary>
	/// ページ表示数0なら
	/// </summary>
	public void resetPanelScale()
	{
		uiCenter.Recenter();
		firstPanel = uiCenter.centeredObject;
		// The last page is the centering object's last child, whether or not that child is active.
		endPanel = uiCenter.transform.GetChild(uiCenter.transform.childCount - 1).gameObject;
	}

	#region Start/Update
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake () 
	{
		m_grid = uiCenter.GetComponent<UIGrid>();
		m_pcButtonL = transform.FindChild( "Button_Cursor_L" );
		m_pcButtonR = transform.FindChild( "Button_Cursor_R" );
		m_pcButtonOK = transform.FindChild( "Button_Ok" );
		m_pcButtonL.gameObject.SetActive( false );
		m_pcButtonR.gameObject.SetActive( false );
		isFirst = true;
		isEnd = true;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update () 
	{
		if (!isFirst && uiCenter.centeredObject == firstPanel)
		{
			m_pcButtonL.gameObject.SetActive( true );
			m_pcButtonL.GetComponent<UIButton>().isEnabled = false;
			if (m_pcButtonL.gameObject.animation)
			{
				m_pcButtonL.gameObject.animation.PlayQueued( "Help_Button_Cursor_L_out" );
			}
			isFirst = true;
		}
		else if (isFirst && uiCenter.centeredObject != firstPanel)
		{
			m_pcButtonL.gameObject.SetActive( true );
			m_pcButtonL.GetComponent<UIButton>().isEnabled = true;
			if (m_pcButtonL.gameObject.animation)
			{
				m_pcButtonL.gameObject.animation.PlayQueued( "Help_Button_Cursor_L_in" );
			}
			isFirst = false;
		}

		if (!isEnd &  uiCenter.centeredObject == endPanel)
		{
			m_pcButtonR.gameObject.SetActive( true );
			m_pcButtonR.GetComponent<UIButton>().isEnabled = false;
			if (m_pcButtonR.gameObject.animation)
			{
				m_pcButtonR.gameObject.animation.PlayQueued( "Help_Button_Cursor_R_out" );
			}
			isEnd = true;
		}
		else if (isEnd  && uiCenter.centeredObject != endPanel)
		{
			m_pcButtonR.gameObject.SetActive( true );
			m_pcButtonR.GetComponent<UIButton>().isEnabled = true;
			if (m_pcButtonR.gameObject.animation)
			{
				m_pcButtonR.gameObject.animation.PlayQueued( "Help_Button_Cursor_R_in" );
			}
			isEnd = false;
		}

		if (isEnd && !okButtonEnable)
		{
			// Waits until the scroll view's SpringPanel has stopped and no finger is down, so OK
			// does not appear mid-swipe.
			if (!m_grid.transform.parent.GetComponent<SpringPanel>().enabled && UICamera.touchCount < 1)
			{
				var pc = m_pcButtonOK.gameObject;
				pc.SetActive( true );
				pc.GetComponent<UIButton>().isEnabled = true;
				if (pc.animation)
				{
					pc.animation.PlayQueued( "Help_Button_Ok_in" );
				}
				okButtonEnable = true;
			}
		}
		else if(!isEnd && okButtonEnable)
		{
			m_pcButtonOK.GetComponent<UIButton>().isEnabled = false;
			if (m_pcButtonOK.gameObject.animation)
			{
				m_pcButtonOK.gameObject.animation.PlayQueued( "Help_Button_Ok_out" );
			}
			okButtonEnable = false;
		}
	}
	#endregion
}
