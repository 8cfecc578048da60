/*
 * Static scene switcher that maps enumScene to scene names by index. It remembers the current and
 * previous scene and adds visit counts for some scenes through SaveManager. sceneName must stay in
 * enumScene order; MAX has no name.
 */
using UnityEngine;

public static class SceneManager
{
	public enum enumScene
	{
		FIRST_START = 0,
		TITLE,
		AR,
		CREDIT,
		DOWNLOAD,
		MINI_DOLL,
		STAMP,
		RECORD,
		DOWN_LOAD_ERROR,
		FILE_SAFE_ERROR,
        DOWNLOAD2,
		MAX
	}
	/// <summary>
	/// Index matches enumScene, for example DOWNLOAD2 (10) gives "DownLoad2".
	/// </summary>
	private	static string[]		sceneName	= { "First_start", "Title_Menu", "AR", "Credit", "DownLoad", "MiniDoll", "Stamp", "Record", "DownLoadError", "FileSaveError", "DownLoad2" };

	/// <summary>
	/// Before the first changeScene both fields are DOWNLOAD, so after that first change PrevScene
	/// reports DOWNLOAD.
	/// </summary>
	static enumScene m_eScene			= enumScene.DOWNLOAD;
	static enumScene m_ePrevScene		= enumScene.DOWNLOAD;
	public static enumScene PrevScene { get { return m_ePrevScene; } }


	// シーン変更処理
	public static void	changeScene( enumScene scene )
	{
		// The previous scene is recorded before the load so that PrevScene is already set when the
		// new scene starts.
		m_ePrevScene = m_eScene;
		m_eScene = scene;
		Application.LoadLevel( sceneName[(int)scene] );
		AddSceneCount( scene );

		if (soundManager.Instance)
		{
			soundManager.Instance.stopLBGM2();
		}
	}

    /// <summary>
    /// Only six scenes have a SaveManager counter; every other scene returns without counting.
    /// </summary>
    static void AddSceneCount(enumScene scene)
    {
        SaveManager.SceneCountID ID;
		switch (scene)
		{
			case enumScene.TITLE:
				ID = SaveManager.SceneCountID.Title;
				break;
			case enumScene.AR:
				ID = SaveManager.SceneCountID.AR;
				break;
			case enumScene.CREDIT:
				ID = SaveManager.SceneCountID.Credit;
				break;
			case enumScene.MINI_DOLL:
				ID = SaveManager.SceneCountID.MiniDoll;
				break;
			case enumScene.STAMP:
				ID = SaveManager.SceneCountID.Stamp;
				break;
			case enumScene.RECORD:
				ID = SaveManager.SceneCountID.Recode;
				break;
			default:
				return;
		}
        SaveManager.AddSceneCount(ID);
    }
}
