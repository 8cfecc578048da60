/*
 * Switches a page-indicator sprite between the current-page and base images by comparing the
 * scroll view's centered object with the page bound to it in HelpPageManager.setPageIcon.
 */
using UnityEngine;

//================================================
// ヘルプページ、ページアイコンの処理
//================================================
public class ScrollPageIcon : MonoBehaviour
{
	public UICenterOnChild uiCenter;

	public GameObject page;								// 自分を表示するページ
	/// <summary>
	/// Remembers the last applied state so the sprite name is written only when the centered page
	/// changes.
	/// </summary>
	private bool isCurrent;

	// 名前設定
	private readonly string sprCur = "Help_page_01";		// 現在見ているページ
	private readonly string sprBase = "Help_page_02";		// ベース

	//--------------------------------------------
	//		起動
	//--------------------------------------------
	void Awake()
	{
	}

	//--------------------------------------------
	//		更新
	//--------------------------------------------
	void Update()
	{
		if( uiCenter == null || page == null )		return;

		// 表示先と同じになったら
		// 現在表示用の画像に変更
		if( !isCurrent && uiCenter.centeredObject == page )
		{
			isCurrent = true;
			GetComponent<UISprite>().spriteName = sprCur;
		}
		// 表示先と違ったら、ベースの画像に変更
		else if( isCurrent && uiCenter.centeredObject != page)
		{
			isCurrent = false;
			GetComponent<UISprite>().spriteName = sprBase;
		}
	}
}
