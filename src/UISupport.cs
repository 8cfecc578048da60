/*
 * Drives the screenshot button. ScreenShotStart arms a one-frame countdown, Update fires
 * ScreenShot when it reaches zero, and half a second later SendShareCheck marks the photo done on
 * m_UI and shows the preview. m_IsShotOk blocks a second press while a shot is in progress, and
 * m_UI.PhotoComplete blocks further shots until ShareStart clears it.
 */
using UnityEngine;

public class UISupport : MonoBehaviour
{
	private const int WaitShotMax = 1; 
	private const int WaitShotNone = -1; 

	public screenshotScript m_ScreenShot = null;
	public ShareScript m_Share = null;
	public ArMenuTop m_UI = null;

	private bool m_IsShotOk = false;
	/// <summary>
	/// Countdown measured in Update calls, where WaitShotNone (-1) means idle. After a press sets
	/// it to 1, the next Update lowers it to 0, and the one after takes the shot and returns it to
	/// -1.
	/// </summary>
	private int m_WaitShot = WaitShotNone; 
	private bool m_IsShare = true; 

	//-----------------------------------------------------
	// 取得：シェア中か
	//-----------------------------------------------------
	public bool IsShare{ get{return m_IsShare;}}

	//-----------------------------------------------------
	// 起動
	//-----------------------------------------------------
	void Start ()
	{
	}
	
	//-----------------------------------------------------
	// Update is called once per frame
	//-----------------------------------------------------
	void Update ()
	{
		// 写真作成
		if( m_WaitShot == 0 )
		{
			ScreenShot();
			m_WaitShot = WaitShotNone;
		}

		// カウント
		if( m_WaitShot != WaitShotNone )
		{
			m_WaitShot--;
		}
	}

	//-----------------------------------------------------
	// ボタン押下
	//-----------------------------------------------------
	public void ScreenShotStart()
	{
		// 写メった時はダメ。 
		if ( m_UI.PhotoComplete )
		{
			return;
		}

		// 撮影中はダメ。
		if ( m_IsShotOk )
		{
			return;
		}
		m_IsShotOk = true;

		// 撮影
		m_WaitShot = WaitShotMax; 
	}

	//-----------------------------------------------------
	// 写真を取る
	//-----------------------------------------------------
	public void ScreenShot()
	{
		m_ScreenShot.TakeScreenShot( true , m_ScreenShot.gameObject );

		if (clsSingleton<soundManager>.Instance != null)
		{
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.Shutter);//シャッター
		}

		// SendShareCheck runs 0.5 s later, after the capture coroutines have had frames to run;
		// until then m_IsShotOk keeps further presses out.
		Invoke("SendShareCheck", 0.5f);
	}

	//-----------------------------------------------------
	// 決定
	//-----------------------------------------------------
	public void SendShareCheck()
	{
		// 決定
		m_IsShotOk = false;
		m_UI.PhotoComplete = true;

		// プレビュー表示
		GetComponentInChildren<previewScript>().show();
	}

	//-----------------------------------------------------
	// もどる
	//-----------------------------------------------------
	public void ScreenShotClose()
	{
		// プレビュー非表示
		GetComponentInChildren<previewScript>().close();
	}

	//-----------------------------------------------------
	//  シェア開始
	//-----------------------------------------------------
	public void ShareStart()
	{
		// シェア開始
		m_IsShare = true;
		m_Share.ShareStart();

		// 次が撮れる
		m_UI.PhotoComplete = false;
	}
}
