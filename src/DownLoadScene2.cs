/*
 * Downloads one extra movie and its audio, chosen from SaveManager.isOpenCnt(), then switches to
 * the stamp scene. Start picks one of six name sets: the count minus 2, clamped at 0, selects set
 * 1 to 6. Update then runs the same step loop as the main download scene over two steps. Step 0 is
 * the ogv pair and step 1 the mp3 pair; each is skipped if its cache file exists, otherwise
 * downloaded, polled about once a second and saved. m_AllDownLoad is set when both are done and
 * stops further work in Update and OnGUI.
 */
using UnityEngine;

public class DownLoadScene2 : MonoBehaviour 
{
	private DownloadFile m_dl_file;
	static string[] m_sDownFile_1 = new string[]{
		"1_2_live.ogv",
		"1_2_live.mp3"
	};
	static string[] m_sDownFile_2 = new string[]{
		"1_2_3_live.ogv",
		"1_2_3_live.mp3"
	};
	static string[] m_sDownFile_3 = new string[]{
		"1_2_3_4_live.ogv",
		"1_2_3_4_live.mp3"
	};
	static string[] m_sDownFile_4 = new string[]{
		"1_2_3_4_5_live.ogv",
		"1_2_3_4_5_live.mp3"
	};
	static string[] m_sDownFile_5 = new string[]{
		"1_2_3_4_5_6_live.ogv",
		"1_2_3_4_5_6_live.mp3"
	};
	static string[] m_sDownFile_6 = new string[]{
		"1_2_3_4_5_6_7_live.ogv",
		"1_2_3_4_5_6_7_live.mp3"
	};
	static string[] m_sSaveFile_1 = new string[]{
		"movie_r_1.ogv",
		"movie_r_1.mp3"
	};
	static string[] m_sSaveFile_2 = new string[]{
		"movie_r_2.ogv",
		"movie_r_2.mp3"
	};
	static string[] m_sSaveFile_3 = new string[]{
		"movie_r_3.ogv",
		"movie_r_3.mp3"
	};
	static string[] m_sSaveFile_4 = new string[]{
		"movie_r_4.ogv",
		"movie_r_4.mp3"
	};
	static string[] m_sSaveFile_5 = new string[]{
		"movie_r_5.ogv",
		"movie_r_5.mp3"
	};
	static string[] m_sSaveFile_6 = new string[]{
		"movie_r_6.ogv",
		"movie_r_6.mp3"
	};

	static string[] m_sDownFile2_1 = new string[]{
		"movie_r_1.mp3" };
	static string[] m_sDownFile2_2 = new string[]{
		"movie_r_2.mp3" };
	static string[] m_sDownFile2_3 = new string[]{
		"movie_r_3.mp3" };
	static string[] m_sDownFile2_4 = new string[]{
		"movie_r_4.mp3" };
	static string[] m_sDownFile2_5 = new string[]{
		"movie_r_5.mp3" };
	static string[] m_sDownFile2_6 = new string[]{
		"movie_r_6.mp3" };

	/// <summary>
	/// The active name sets, assigned in Start from one of the numbered sets; they are static, so
	/// they are shared with later instances.
	/// </summary>
	static string[] m_sDownFile = null;
	static string[] m_sSaveFile = null;
	static string[] m_sDownFile2 = null;
	
	static WWW[] m_soundData = null;

	/// <summary>
	/// The steps are 0 and 1, STEP_END is 2 and STES_SOUND is 3; both steps are below STES_SOUND,
	/// so both files are downloaded and saved through DownloadFile.
	/// </summary>
	private enum enDownLoadStep
	{
		STEP_START = 0,
		STEP_START_MOVIE_1 = STEP_START,
		STEP_START_SOUND_1,
		STEP_END,
		STES_SOUND = STEP_END + 1,
	}

	private enDownLoadStep m_step = enDownLoadStep.STEP_START;

	private bool m_AllDownLoad;
	
	// Use this for initialization
	void Start () {
		// For example, a count of 4 gives 2 and selects set 3, and a count of 0 or 1 is clamped to
		// set 1. Counts above 7 match no case and leave the static arrays as they were.
		int _event_Cnt = SaveManager.isOpenCnt() - 2;
		if( _event_Cnt < 0 )_event_Cnt = 0;
		switch( _event_Cnt )
		{
		case 0:
			m_sDownFile = m_sDownFile_1;
			m_sSaveFile = m_sSaveFile_1;
			m_sDownFile2 = m_sDownFile2_1;
			break;
		case 1:
			m_sDownFile = m_sDownFile_2;
			m_sSaveFile = m_sSaveFile_2;
			m_sDownFile2 = m_sDownFile2_2;
			break;
		case 2:
			m_sDownFile = m_sDownFile_3;
			m_sSaveFile = m_sSaveFile_3;
			m_sDownFile2 = m_sDownFile2_3;
			break;
		case 3:
			m_sDownFile = m_sDownFile_4;
			m_sSaveFile = m_sSaveFile_4;
			m_sDownFile2 = m_sDownFile2_4;
			break;
		case 4:
			m_sDownFile = m_sDownFile_5;
			m_sSaveFile = m_sSaveFile_5;
			m_sDownFile2 = m_sDownFile2_5;
			break;
		case 5:
			m_sDownFile = m_sDownFile_6;
			m_sSaveFile = m_sSaveFile_6;
			m_sDownFile2 = m_sDownFile2_6;
			break;
		}
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		m_dl_file = new DownloadFile();

		m_AllDownLoad = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// After completion, the scene change has been requested once and no further polling or
		// file checks run.
		if( m_AllDownLoad )
		{
			return;
		}


		// A failed save sets a persistent flag in DownloadFile; the save path returns right after
		// the failure, and this check moves to the error scene on the next frame.
		bool bError = m_dl_file.isSaveError();
		if( bError )
		{
			SceneManager.changeScene(SceneManager.enumScene.DOWN_LOAD_ERROR);
			return;
		}
		
		// Cached steps advance m_step inside the loop, so both files can be skipped in one frame
		// when both already exist.
		for(int i = (int)m_step; i < (int)enDownLoadStep.STEP_END; i++ )
		{
			if( ! m_bDownWait )
			{
				if( m_step < enDownLoadStep.STES_SOUND )
				{
					// The cache file from m_sSaveFile decides whether the matching remote name in
					// m_sDownFile has to be fetched.
					if( ! m_dl_file.isExistsFile(m_sSaveFile[(int)m_step]) )
					{
						m_dl_file.DownloadFileStart(m_sDownFile[(int)m_step]);
						m_bDownWait = true;
						m_MasterTime = 0f;
						break;
					}
					else
					{
						m_bDownWait = false;
						m_step = m_step + 1;
					}
				}
				else
				{
					//サウンドはダウンロードのみ。セーブしない。
					int _sel = (int)m_step - (int)enDownLoadStep.STES_SOUND;
					m_soundData[_sel] = new WWW(m_dl_file.GetDownloadFilePath(m_sDownFile2[_sel]));
					m_bDownWait = true;
				}
			}
			else
			{
				// Polls about once a second: frame times are summed, and the frame returns until a
				// second has built up.
				m_MasterTime += Time.deltaTime;
				if( m_MasterTime < 1f )return;
				m_MasterTime = 0f;
				
				if( isDone() )
				{
					if( isError() )
					{
						//エラー
						SceneManager.changeScene(SceneManager.enumScene.DOWN_LOAD_ERROR);
						return;
					}
					if( m_step < enDownLoadStep.STES_SOUND )
					{
						// If the save fails, m_bDownWait stays set and the next Update sees the
						// save error.
						m_dl_file.SaveDownloadFile(m_sSaveFile[(int)m_step]);
						if( m_dl_file.isSaveError() )
						{
							return;
						}
					}
					else
					{
						//サウンドはダウンロードのみ。セーブしない。
					}
					m_bDownWait = false;
					m_step = m_step + 1;
				}
				else
				{
					break;
				}
			}
		}
		
		if( m_step == enDownLoadStep.STEP_END )
		{
			// Setting the flag here stops this block from requesting the scene change again on
			// later frames.
			m_AllDownLoad = true;
			SceneManager.changeScene(SceneManager.enumScene.STAMP);
			Screen.sleepTimeout = 300;
		}
	}
	
	/// <summary>
	/// True once both steps have reached STEP_END.
	/// </summary>
	public bool isAllDownLoad()
	{
		return m_AllDownLoad;
	}
	
	/// <summary>
	/// True only while a request is pending and it reports done.
	/// </summary>
	private bool isDone()
	{
		if( m_bDownWait )
		{
			if(m_step < enDownLoadStep.STES_SOUND)
			{
				if( m_dl_file.isDone() )
				{
					return true;
				}
			}
			else
			{
				int _sel = (int)m_step - (int)enDownLoadStep.STES_SOUND;
				if( m_soundData[_sel].isDone )
				{
					return true;
				}
			}
			
		}
		
		return false;
	}
	/// <summary>
	/// Counts as an error only when the pending request has finished with a non-null error.
	/// </summary>
	private bool isError()
	{
		if( m_bDownWait )
		{
			if(m_step < enDownLoadStep.STES_SOUND)
			{
				if( m_dl_file.isDone() )
				{
					if( m_dl_file.isError() ){
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			else
			{
				int _sel = (int)m_step - (int)enDownLoadStep.STES_SOUND;
				if( m_soundData[_sel].isDone )
				{
					if( m_soundData[_sel].error != null )
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			
		}
		
		return false;
	}
	
	void OnGUI()
	{
		// Once everything is downloaded, nothing is drawn.
		if( m_AllDownLoad ){
			return;
		}
		if( m_bDownWait )
		{
			GUIStyle style = new GUIStyle();
	        style.fontSize = 25;
	        style.normal.textColor = Color.white;
			
			
			
			Rect r ;
			r = new Rect();
			r.width = 150f;
			r.height = 50f;
			r.x = Screen.width / 2 - r.width / 2;
			r.y = Screen.height / 2 - r.height / 2;
			if( isError() )
			{
				GUI.Label(r,"DownLoad Error!",style);
			}
			else
			{
				// For example, step 1 at progress 0.5 shows "DownLoad...1/2(50/100)".
				string strMsg = "DownLoad..." + ((int)m_step) + "/" + ((int)enDownLoadStep.STEP_END);
				if( m_step < enDownLoadStep.STES_SOUND )
				{
					strMsg += "(" + (int)(m_dl_file.progress() * 100) + "/100)";
				}
				else
				{
					int _sel = (int)m_step - (int)enDownLoadStep.STES_SOUND;
					strMsg += "(" + (int)(m_soundData[_sel].progress * 100) + "/100)";
				}
				
				GUI.Label(r,strMsg,style);
			}
			
		}
		
	}
	/// <summary>
	/// Set from the start of a download until it is saved; it gates polling and the message.
	/// </summary>
	private bool m_bDownWait = false;
	private float m_MasterTime = 0f;
}
