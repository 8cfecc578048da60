/*
 * Keeps the help scroll view within its page range and steps it one page at a time. Update clamps
 * the local x position between scrollRimit and scrollBegin each frame, while ScrollLeft and
 * ScrollRight recenter UICenterOnChild on the neighbour of the centered page. HelpPageManager
 * calls resetScrollRimit whenever it rebuilds the pages.
 */
using UnityEngine;

//================================================
// ヘルプページ、スクロールの処理
//================================================
public class ScrollViewController : MonoBehaviour
{
	private UICenterOnChild uiCenter;

	/// <summary>
	/// Negative lower bound on x: with 4 pages of cellWidth 640, resetScrollRimit(3) gives -1920.
	/// </summary>
	private float scrollRimit;
	private float scrollBegin = 0.0f;					// ※当分０のまま
	
	//-----------------------------------------------------
	// 起動
	//-----------------------------------------------------
	void Awake()
	{
		// 指定主が動くクラスを探る
		uiCenter = GetComponentInChildren<UICenterOnChild>();
		if ( uiCenter )
		{
			// スケールリミットを、移動先の数から算出
			resetScrollRimit(uiCenter.transform.childCount - 1);
		}
	}

	//-----------------------------------------------------
	// 更新
	//-----------------------------------------------------
	void Update()
	{
		// 自身のローカル座標
		Vector3 pos = transform.localPosition;

		// 行きすぎないように調整
		if( pos.x < scrollRimit)
		{
			pos.x = scrollRimit;
		}
		else if( pos.x > scrollBegin)
		{
			pos.x = scrollBegin;
		}

		transform.localPosition = pos;
		// The clip offset moves opposite to the panel, so the clipped window stays in place while
		// the content slides beneath it.
		GetComponent<UIPanel>().clipOffset = new Vector2( -pos.x, 0 );
	}

	//-----------------------------------------------------
	// 左にスクロール
	//-----------------------------------------------------
	public void ScrollLeft()
	{
		Transform target_pos = null;

		// 現在表示しているオブジェクトを探し
		// 左の項目にスクロール
		for(int i = 1; i < uiCenter.transform.childCount; i++)
		{
			// The loop starts at child 1, so on the first page no target is found and nothing
			// moves.
			if( uiCenter.centeredObject.transform == uiCenter.transform.GetChild(i) )
			{
				target_pos = uiCenter.transform.GetChild(i - 1);
				break;
			}
		}

		if( target_pos != null)
		{
			uiCenter.CenterOn(target_pos);
		}
	}

	//-----------------------------------------------------
	// 右にスクロール
	//-----------------------------------------------------
	public void ScrollRight()
	{
		Transform target_pos = null;

		// 現在表示しているオブジェクトを探し
		// 右の項目にスクロール
		for(int i = 0;i < uiCenter.transform.childCount - 1; i++)
		{
			// Stopping before the last child means the last page has no right neighbour and stays
			// put.
			if( uiCenter.centeredObject.transform == uiCenter.transform.GetChild(i) )
			{
				target_pos = uiCenter.transform.GetChild(i + 1);
				break;
			}
		}

		if( target_pos != null)
		{
			uiCenter.CenterOn(target_pos);
		}
	}

	//-----------------------------------------------------
	// ページ遷移リミットの初期化
	//-----------------------------------------------------
	public void resetScrollRimit(int size)
	{
		// gridを取得
		UIGrid pcGrid = GetComponentInChildren<UIGrid>();

		// 移動先の数と、セルの幅から、遷移可能域を作成
		scrollRimit = -pcGrid.cellWidth * size;
	}

	//-----------------------------------------------------
	// ページ遷移リミットの開始設定
	//-----------------------------------------------------
	public void setScrollBegin(float begin)
	{
		scrollBegin = begin;
	}
}
