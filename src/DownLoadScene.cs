/*
 * Downloads a fixed list of files one at a time from Update, then switches to the first-start
 * scene when m_step reaches STEP_END. m_step indexes parallel arrays: m_sDownFile gives the remote
 * name and m_sSaveFile the local cache name for the same step. A step whose cache file already
 * exists is skipped. While m_bDownWait is set, the pending download is polled about once a second;
 * when it is done it is saved through DownloadFile and the step advances. A download or save error
 * switches to the error scene. OnGUI shows the step count and a percentage while a download is
 * pending.
 */
using UnityEngine;

public class DownLoadScene : MonoBehaviour
{
	private DownloadFile m_dl_file;
	/// <summary>
	/// Remote names, one per step: entry i is fetched when m_sSaveFile[i] is missing, so this array
	/// and m_sSaveFile line up by index with the step enum.
	/// </summary>
	static string[] m_sDownFile = new string[]{
		"member1_live_141226.ogv",
		"member1_before_141226.ogv",
		"member1_live_141226.ogv",
		"member1_after_141226.ogv",
		"member2_before_data.ogv",
		"member2_live_data.ogv",
		"member2_after_data.ogv",
		"member3_before_data.ogv",
		"member3_live_data.ogv",
		"member3_after_data.ogv",
		"member4_before_data.ogv",
		"member4_live_data.ogv",
		"member4_after_data.ogv",
		"member5_before_data.ogv",
		"member5_live_data.ogv",
		"member5_after_data.ogv",
		"member6_before_data.ogv",
		"member6_live_data.ogv",
		"member6_after_data.ogv",
		"member7_before_data.ogv",
		"member7_live_data.ogv",
		"member7_after_data.ogv",
		
		
		"member0_live_inst.mp3",
		"member1_before_141226.mp3",
		"member1_live_141226.mp3",
		"member1_after_141226.mp3",
		"member2_before_data.mp3",
		"member2_live_data.mp3",
		"member2_after_data.mp3",
		"member3_before_data.mp3",
		"member3_live_data.mp3",
		"member3_after_data.mp3",
		"member4_before_data.mp3",
		"member4_live_data.mp3",
		"member4_after_data.mp3",
		"member5_before_data.mp3",
		"member5_live_data.mp3",
		"member5_after_data.mp3",
		"member6_before_data.mp3",
		"member6_live_data.mp3",
		"member6_after_data.mp3",
		"member7_before_data.mp3",
		"member7_live_data.mp3",
		"member7_after_data.mp3" };
	
	/// <summary>
	/// Cache file names under the temporary cache path; if a file exists, that step is skipped on
	/// later runs.
	/// </summary>
	static string[] m_sSaveFile = new string[]{
		"movie0.ogv",
		"movie1_s.ogv",
		"movie1.ogv",
		"movie1_e.ogv",
		"movie2_s.ogv",
		"movie2.ogv",
		"movie2_e.ogv",
		"movie3_s.ogv",
		"movie3.ogv",
		"movie3_e.ogv",
		"movie4_s.ogv",
		"movie4.ogv",
		"movie4_e.ogv",
		"movie5_s.ogv",
		"movie5.ogv",
		"movie5_e.ogv",
		"movie6_s.ogv",
		"movie6.ogv",
		"movie6_e.ogv",
		"movie7_s.ogv",
		"movie7.ogv",
		"movie7_e.ogv",
		
		"movie0.mp3",
		"movie1_s2.mp3",
		"movie1.mp3",
		"movie1_e2.mp3",
		"movie2_s.mp3",
		"movie2.mp3",
		"movie2_e.mp3",
		"movie3_s.mp3",
		"movie3.mp3",
		"movie3_e.mp3",
		"movie4_s.mp3",
		"movie4.mp3",
		"movie4_e.mp3",
		"movie5_s.mp3",
		"movie5.mp3",
		"movie5_e.mp3",
		"movie6_s.mp3",
		"movie6.mp3",
		"movie6_e.mp3",
		"movie7_s.mp3",
		"movie7.mp3",
		"movie7_e.mp3" };
	
	
	
	/// <summary>
	/// Names for the sound branch, indexed by m_step minus STES_SOUND and requested from the base
	/// URL without being saved.
	/// </summary>
	static string[] m_sDownFile2 = new string[]{
		"movie0.mp3",
		"movie1_s.mp3",
		"movie1.mp3",
		"movie1_e.mp3",
		"movie2_s.mp3",
		"movie2.mp3",
		"movie2_e.mp3",
		"movie3_s.mp3",
		"movie3.mp3",
		"movie3_e.mp3",
		"movie4_s.mp3",
		"movie4.mp3",
		"movie4_e.mp3",
		"movie5_s.mp3",
		"movie5.mp3",
		"movie5_e.mp3",
		"movie6_s.mp3",
		"movie6.mp3",
		"movie6_e.mp3",
		"movie7_s.mp3",
		"movie7.mp3",
		"movie7_e.mp3" };
	
	/// <summary>
	/// WWW handles used by the sound branch, one per sound index.
	/// </summary>
	static WWW[] m_soundData = null;
	
	/// <summary>
	/// STEP_END is 44 and STES_SOUND is 45. Steps below STES_SOUND take the download-then-save
	/// path; for example, step 22 checks m_sSaveFile[22] and, if it is absent, fetches
	/// m_sDownFile[22], so the mp3 entries go through the same path as the movies.
	/// </summary>
	private enum enDownLoadStep
	{
		STEP_START = 0,
		STEP_LIVE_MOVIE_0 = STEP_START,
		STEP_START_MOVIE_1,
		STEP_LIVE_MOVIE_1,
		STEP_END_MOVIE_1,
		STEP_START_MOVIE_2,
		STEP_LIVE_MOVIE_2,
		STEP_END_MOVIE_2,
		STEP_START_MOVIE_3,
		STEP_LIVE_MOVIE_3,
		STEP_END_MOVIE_3,
		STEP_START_MOVIE_4,
		STEP_LIVE_MOVIE_4,
		STEP_END_MOVIE_4,
		STEP_START_MOVIE_5,
		STEP_LIVE_MOVIE_5,
		STEP_END_MOVIE_5,
		STEP_START_MOVIE_6,
		STEP_LIVE_MOVIE_6,
		STEP_END_MOVIE_6,
		STEP_START_MOVIE_7,
		STEP_LIVE_MOVIE_7,
		STEP_END_MOVIE_7,
		STEP_LIVE_SOUND_0,
		STEP_START_SOUND_1,
		STEP_LIVE_SOUND_1,
		STEP_END_SOUND_1,
		STEP_START_SOUND_2,
		STEP_LIVE_SOUND_2,
		STEP_END_SOUND_2,
		STEP_START_SOUND_3,
		STEP_LIVE_SOUND_3,
		STEP_END_SOUND_3,
		STEP_START_SOUND_4,
		STEP_LIVE_SOUND_4,
		STEP_END_SOUND_4,
		STEP_START_SOUND_5,
		STEP_LIVE_SOUND_5,
		STEP_END_SOUND_5,
		STEP_START_SOUND_6,
		STEP_LIVE_SOUND_6,
		STEP_END_SOUND_6,
		STEP_START_SOUND_7,
		STEP_LIVE_SOUND_7,
		STEP_END_SOUND_7,
		STEP_END,
		STES_SOUND = 23 + 22,
	}
	
	private enDownLoadStep m_step = enDownLoadStep.STEP_START;
	
	// Use this for initialization
	void Start () {
		// Keeps the screen awake during the downloads; at the end the timeout is set back to 300
		// seconds.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		m_dl_file = new DownloadFile();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A failed save sets a flag in DownloadFile that is never cleared; the save path returns
		// right after the failure, and this check switches scenes on the next frame.
		bool bError = m_dl_file.isSaveError();
		if( bError )
		{
			SceneManager.changeScene(SceneManager.enumScene.DOWN_LOAD_ERROR);
			return;
		}
		
		// Each skipped step advances both i and m_step, so several cached files can be passed in
		// one frame. For example, with steps 0–5 cached, a single frame moves m_step from 0 to 6
		// and starts the download for step 6.
		for(int i = (int)m_step; i < (int)enDownLoadStep.STEP_END; i++ )
		{
			if( ! m_bDownWait )
			{
				if( m_step < enDownLoadStep.STES_SOUND )
				{
					if( ! m_dl_file.isExistsFile(m_sSaveFile[(int)m_step]) )
					{
						m_dl_file.DownloadFileStart(m_sDownFile[(int)m_step]);
						m_bDownWait = true;
						// Resetting the timer makes the first poll come about one second after the
						// download starts.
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
					// The sound path fetches through WWW into m_soundData and writes nothing to
					// the cache.
					m_soundData[_sel] = new WWW(m_dl_file.GetDownloadFilePath(m_sDownFile2[_sel]));
					m_bDownWait = true;
				}
			}
			else
			{
				// Frame times are summed and polling is skipped until a second has passed; at 60
				// fps that is about 60 frames between checks.
				m_MasterTime += Time.deltaTime;
				if( m_MasterTime < 1f )return;
				m_MasterTime = 0f;
				
				if( isDone() )
				{
					// The error is read only after isDone is true, so a request still in progress
					// is not treated as failed.
					if( isError() )
					{
						//エラー
						SceneManager.changeScene(SceneManager.enumScene.DOWN_LOAD_ERROR);
						return;
					}
					if( m_step < enDownLoadStep.STES_SOUND )
					{
						m_dl_file.SaveDownloadFile(m_sSaveFile[(int)m_step]);
						if( m_dl_file.isSaveError() )
						{
							// m_bDownWait stays set here, and the save-error check at the top of
							// the next Update leaves the scene.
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
					// The download is still running, so the loop ends and the next check comes
					// after another second.
					break;
				}
			}
			
		}
		
		if( m_step == enDownLoadStep.STEP_END )
		{
			SceneManager.changeScene(SceneManager.enumScene.FIRST_START);
			// The sleep timeout is restored once every step is complete.
			Screen.sleepTimeout = 300;
		}
	}
	
	/// <summary>
	/// True only while waiting and the active request reports done: DownloadFile for
	/// download-then-save steps, or the m_soundData entry for sound steps. Returns false when
	/// nothing is pending.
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
	/// Reports an error only for a finished request with a non-null error; a request that is
	/// unfinished or not waiting counts as no error.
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
	
	/// <summary>
	/// Draws a 150×50 label centred on the screen while a download is pending; on a 1080×1920
	/// screen it sits at x 465, y 935.
	/// </summary>
	void OnGUI()
	{
		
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
				// Shows the zero-based step over STEP_END and the current percentage; for example,
				// step 6 at progress 0.375 shows "DownLoad...6/44(37/100)", because the cast drops
				// the fraction.
				string strMsg = "DownLoad..." + (int)m_step + "/" + (int)enDownLoadStep.STEP_END;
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
	/// Set from the start of a download until it is saved; it gates polling, the skip logic and the
	/// on-screen message.
	/// </summary>
	private bool m_bDownWait = false;
	/// <summary>
	/// Seconds accumulated since the last poll of the pending download.
	/// </summary>
	private float m_MasterTime = 0f;

}
