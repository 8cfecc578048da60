/*
 * Builds and animates a pop-up of help pages. SettingHelpType picks a run of sprite names for the
 * requested screen, and createPanel rebuilds the grid with one panel per name, showing only the
 * first, then resets the scroll position, button scales, scroll limit and page icons. show and
 * hide only prepare state and set m_eMode. Update then grows or shrinks the pop-up a step per
 * frame, reveals every page once it is fully open, and deactivates the object once it has shrunk.
 */
using UnityEngine;

//================================================
// ヘルプページの処理
//================================================
public class HelpPageManager : MonoBehaviour
{
	/// <summary>
	/// Its integer value indexes m_HelpAtlas in createPanel, so the declaration order must match
	/// that array.
	/// </summary>
	public enum enmType {
		Title,					// タイトルメニュー
		AR,						// AR中
		MiniDoll,				// ミニぬい変更
		Record,					// 録音
		Stamp,					// スタンプ
	};

	private enum enmMode {
		enmShow,
		enmWait,
		enmHide,
	};

	public ScrollViewController m_ScrollViewController;		// ScrollView管理クラス
	public GameObject m_Panel;								// 造ったパネル
	/// <summary>
	/// Indexed by page count in setPageIcon, so entry n is the icon set for a help of n pages; the
	/// five MiniDoll pages need an entry at index 5.
	/// </summary>
	public GameObject[] m_PageIcons;						// ページアイコン
	public GameObject m_Bg;									// 灰色壁
	/// <summary>
	/// Indexed by (int)enmType, Title 0 to Stamp 4; a null entry leaves the panel's atlas as it is.
	/// </summary>
	public GameObject[] m_HelpAtlas;						// ヘルプ画像のatlas（タイプ）
	private GameObject m_pcPageIcon;						// ページアイコン
	private UIGrid m_pcGrid;								// UIGrid
	private enmMode m_eMode;								// 処理
	private enmType m_eType;

	/// <summary>
	/// Opening from 0.01 reaches 1.01 after 20 frames and is clamped to 1; closing from 1 takes
	/// about 20 frames to reach 0.
	/// </summary>
	private static readonly Vector3 FADE_VEC = new Vector3(0.05f, 0.05f, 0.05f);
	//	タイトル：0
	//	AR中：	1〜4
	//	MiniDolll：5〜9
	//	録音：	10
	//	STAMP：	11〜13
	private static readonly string[] SPRITE_PAGE_NAME = {
		"Help_img_00",												// タイトルメニュー
		"Help_img_10", "Help_img_11", "Help_img_12", "Help_img_13",	// AR中
		"Help_img_20", "Help_img_21", "Help_img_22", "Help_img_23", "Help_img_24",	// ミニぬい
		"Help_img_30",							// 録音
		"Help_img_40", "Help_img_41", "Help_img_42"	// スタンプ
	};

	//-----------------------------------------------------
	// 開く
	//-----------------------------------------------------
	public void show()
	{
		// アクティブで開く
		gameObject.SetActive(true);

		// 小さくしておく
		transform.localScale = new Vector3( 0.01f, 0.01f, 0.01f );

		// 大きくするモード
		m_eMode = enmMode.enmShow;

		// 灰色壁
		m_Bg.GetComponentInChildren<UISprite>().enabled = true;
	}

	//-----------------------------------------------------
	// 閉じる
	//-----------------------------------------------------
	public void hide()
	{
		// 子要素
		BetterList<Transform> childList = m_pcGrid.GetChildList();
		UICenterOnChild uiCOC = m_ScrollViewController.GetComponentInChildren<UICenterOnChild>();

		// 表示先以外を透明に
		for( int i = 0; i < childList.size; i++)
		{
			// Every page but the centered one turns transparent so only the current page is seen
			// shrinking; Update's opening step sets them all back to alpha 1.
			if( childList[i].gameObject != uiCOC.centeredObject )
			{
				childList[i].GetComponentInChildren<UISprite>().alpha = 0.0f;
			}
		}

		// 消えていくモード
		m_eMode = enmMode.enmHide;
	}

	//-----------------------------------------------------
	// Help画面の分岐
	//-----------------------------------------------------
	public void SettingHelpType(enmType type)
	{
		m_eType = type;
		// Each case passes a start index and count into SPRITE_PAGE_NAME; the ranges 0, 1–4, 5–9,
		// 10 and 11–13 cover all fourteen names.
		switch(m_eType)
		{
		case enmType.Title:
			// タイトルメニュー
			createPanel(m_eType, 0, 1);
			break;

		case enmType.AR:
			// AR中
			createPanel(m_eType, 1, 4);
			break;

		case enmType.MiniDoll:
			// ミニぬい
			createPanel(m_eType, 5, 5);
			break;

		case enmType.Record:
			// 録音
			createPanel(m_eType, 10, 1);
			break;

		case enmType.Stamp:
			// スタンプ
			createPanel(m_eType, 11, 3);
			break;
		}
	}

	//-----------------------------------------------------
	// 起動
	//-----------------------------------------------------
	void Awake()
	{
		// gridを取得
		m_pcGrid = GetComponentInChildren<UIGrid>();
	}

	//-----------------------------------------------------
	// 更新
	//-----------------------------------------------------
	void Update ()
	{
		switch(m_eMode)
		{
		case enmMode.enmShow:
			// 特に何かすることはなく
			// 自身のスケールを大きくして、徐々に広げる
			transform.localScale += FADE_VEC;
			// Once full size, all pages are made opaque, since createPanel leaves every page but
			// the first at alpha 0.
			if( transform.localScale.x >= 1.0f)
			{
				BetterList<Transform> childList = m_pcGrid.GetChildList();
				for( int i = 0; i < childList.size; i++ )
				{
					// 表示
					childList[i].GetComponentInChildren<UISprite>().alpha = 1.0f;
				}
				transform.localScale = Vector3.one;
				m_eMode = enmMode.enmWait;
			}
			break;

		case enmMode.enmWait:
			break;

		case enmMode.enmHide:
			// 小さくなったら終わり
			transform.localScale -= FADE_VEC;
			// Deactivating the object stops further Update calls, so the mode can stay enmHide
			// until show resets it.
			if(transform.localScale.x <= 0.0f)
			{
				// 灰色壁
				m_Bg.GetComponentInChildren<UISprite>().enabled = false;
				// 自身は非アクティブに
				gameObject.SetActive(false);
			}
			break;

		default:
			break;
		}
	}

	// もどる押下
	public void backButton()
	{
		// backButton and okButton act the same: start the close animation and play the OK effect
		// when a soundManager instance exists.
		hide();

		if (clsSingleton<soundManager>.Instance != null)
		{
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
		}
	}

	// okボタン押下
	public void okButton()
	{
		hide();

		if (clsSingleton<soundManager>.Instance != null)
		{
			clsSingleton<soundManager>.Instance.playSound(soundManager.enmSE.OK);
		}
	}

	// 左へ
	public void leftButton()
	{
		m_ScrollViewController.ScrollLeft();
	}

	// 右へ
	public void rightButton()
	{
		m_ScrollViewController.ScrollRight();
	}

	//-----------------------------------------------------
	// パネル作成
	//-----------------------------------------------------
	// eType			= タイプ
	// iBeginIndex		= 開始インデックス
	// iPanelNum		= 作成するパネルの数
	//-----------------------------------------------------
	private void createPanel(enmType eType, int iBeginIndex, int iPanelNum)
	{
		// 取り得る数を超えていたら中身なしで終了
		if( iBeginIndex < 0)											return;
		// Stamp gives 11 + 3 = 14, exactly the array length, so it passes; an out-of-range request
		// returns before existing pages are touched.
		if( iBeginIndex + iPanelNum > SPRITE_PAGE_NAME.GetLength(0))	return;

		// 既存の子要素を削除
		BetterList<Transform> childList = m_pcGrid.GetChildList();
		for( int i = 0; i < childList.size; i++ )
		{
			Destroy(m_pcGrid.RemoveChild(i).gameObject);
		}
		childList.Release();

		// 子供を生成
		int add_index = 0;
		for( int i = iBeginIndex; i < iBeginIndex + iPanelNum; i++ )
		{
			// 生成
			GameObject obj = Instantiate(m_Panel) as GameObject;

			// 生成物に画像情報をセッティング
			UISprite sprite = obj.GetComponentInChildren<UISprite>();
			if( sprite )
			{
				// atlasを結び付ける
				GameObject atlasObj = m_HelpAtlas[(int)eType];
				if( atlasObj)
				{
					sprite.atlas = atlasObj.GetComponent<UIAtlas>();
				}

				sprite.spriteName = SPRITE_PAGE_NAME[i];

				// atlasをセットしてから、透明にして不要部分を隠す
				sprite.alpha = 0.0f;
			}

			// childに括り付けたら、画像を元に戻す
			m_pcGrid.AddChild(obj.transform, add_index);
			obj.transform.localScale = Vector3.one;
			add_index++;
		}

		// かならず先頭を表示
		m_pcGrid.GetChild(0).GetComponentInChildren<UISprite>().alpha = 1.0f;

		// scrollViewを戻す
		GetComponentInChildren<UIScrollView>().ResetPosition();

		// ボタン管理のスケールをばっちり
		GetComponentInChildren<HelpButtonManager>().setPanelScale(0, add_index-1);

		// scrollViewのリミット設定
		m_ScrollViewController.resetScrollRimit(iPanelNum-1);

		// ページアイコン設定
		setPageIcon(add_index, add_index > 1);
	}

	//-----------------------------------------------------
	// ページアイコンの設定
	//-----------------------------------------------------
	// page_num		= ページアイコンの管理番号
	// enable		= 表示の可否
	//-----------------------------------------------------
	private void setPageIcon(int page_num, bool enable)
	{
		// All icon sets are hidden first so only the set for the current page count can show; a
		// one-page help passes enable false and shows none.
		foreach( GameObject obj in m_PageIcons)
		{
			if( obj)
			{
				obj.SetActive(false);
			}
		}

		m_pcPageIcon = m_PageIcons[page_num];
		if ( m_pcPageIcon)
		{
			m_pcPageIcon.SetActive( enable );
			if ( enable )
			{
				// 子要素のアイコン全員に
				// 自信のアイコンを知らせるよ
				ScrollPageIcon[] pageIcons = m_pcPageIcon.GetComponentsInChildren<ScrollPageIcon>();
				for( int i = 0; i < pageIcons.GetLength(0); i++)
				{
					// Icon i is bound to grid child i, so the set must not hold more icons than
					// the grid has pages.
					pageIcons[i].page = m_pcGrid.GetChild(i).gameObject;
					pageIcons[i].uiCenter = m_pcGrid.GetComponent<UICenterOnChild>();
				}
			}
		}
	}
}
