/*
 * Plays cached BGM tracks and sound effects through a singleton. loadBGM and loadAllBGM, or
 * loadBGM_R for the second table, start one WWW request per file under the temporary cache path.
 * The ready and error checks poll those requests. setBGM or setBGM_R fades out the current BGMs
 * and copies the finished clip into a new BGM entity. The WWW and clip arrays exist only after
 * setup, which the load methods call, so loading must come before any check or play call.
 */
using UnityEngine;

public class soundScript_dl : clsSingleton<soundScript_dl>  {
	private const int maxEntity = 128;
	
	public GameObject sound;
	public AudioClip[] se;
	
	
	private WWW[] m_www_audio; //各wwwが格納される配列
	private AudioClip[] m_sound_base_data; //各音楽データ格納される配列
	/// <summary>
	/// Guards setup, so repeat calls keep the existing requests and clips.
	/// </summary>
	private bool m_setup = false;
	
	/// <summary>
	/// Positions in this table are the Index arguments of loadBGM, isReadyToPlay and setBGM.
	/// </summary>
	private static string[] sound_name = {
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
		"movie7_e.mp3",
	};

	private WWW[] m_www_audio_r; //各wwwが格納される配列
	private AudioClip[] m_sound_base_data_r; //各音楽データ格納される配列

	/// <summary>
	/// Indexed by the _R methods in the same way sound_name is indexed by their plain counterparts.
	/// </summary>
	private static string[] sound_name_r = {
		"movie_r_1.mp3",
		"movie_r_2.mp3",
		"movie_r_3.mp3",
		"movie_r_4.mp3",
		"movie_r_5.mp3",
		"movie_r_6.mp3",
		"movie_r_7.mp3",
	};
	
	
	public void setup()
	{
		if(m_setup == false)
		{
			m_www_audio = new WWW[sound_name.Length];
			m_sound_base_data = new AudioClip[sound_name.Length];
			m_www_audio_r = new WWW[sound_name_r.Length];
			m_sound_base_data_r = new AudioClip[sound_name_r.Length];
			m_setup = true;
		}
	}
	
	
	
	public void muteSound(){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				obj[i].GetComponent<soundEntityScript>().fadeOut();
			}
			else{
				Destroy(obj[i]);
			}
		}
	}
	
	public void muteBGM(){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				obj[i].GetComponent<soundEntityScript>().fadeOut();
			}
		}
		
	}
	
	
	//引数が１つの時はLoopへ デフォルトでpause引数がない時は演奏
	public void setBGM(int Index, bool Loop = false, bool pause = false){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				obj[i].GetComponent<soundEntityScript>().fadeOut();
			}
		}
		GameObject instance = (GameObject)Instantiate(sound, this.transform.position, Quaternion.identity);
		// Spawned at this object's position, then moved to the world origin. Parenting afterwards
		// keeps that world position.
		instance.transform.position = Vector3.zero;
		instance.transform.parent = this.transform;
		// Loop defaults to false here, unlike soundScript.setBGM, which always loops.
		instance.GetComponent<soundEntityScript>().setLoop(Loop);
		instance.GetComponent<soundEntityScript>().setLBGMFlag();
		instance.GetComponent<soundEntityScript>().setBGM(true,1.0f,pause);
		// Reads the clip from the request started by loadBGM(Index), so that index must be loaded
		// first.
		m_sound_base_data[Index] = m_www_audio[Index].audioClip;
		instance.audio.clip = m_sound_base_data[Index];
	}

	public void pauseBGM(){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				// Only entities currently playing are paused, and resumeBGM resumes only those
				// that were paused.
				obj[i].GetComponent<soundEntityScript>().pause();
			}
		}
	}
	
	public void resumeBGM(){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				obj[i].GetComponent<soundEntityScript>().resume();
			}
		}
	}
	
	public void stopBGM()
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				// Destroys BGM entities at once, while muteBGM lets them fade.
				obj[i].GetComponent<soundEntityScript>().stop();
			}
		}
	}
	
	/// <summary>
	/// True while any BGM-flagged entity exists, including one still fading out or paused.
	/// </summary>
	public bool isPlayng()
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the play time of the first BGM entity found, or 0 when there is none.
	/// </summary>
	public float getBgmPlayngTime()
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				return obj[i].GetComponent<soundEntityScript>().getPlayTime();
			}
		}
		return 0.0f;
	}
	
	
	public void playSound(int Index){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		if(obj.Length > maxEntity) return;
		GameObject instance = (GameObject)Instantiate(sound, this.transform.position, Quaternion.identity);
		instance.transform.parent = this.transform;
		instance.audio.clip = se[Index];
	}

	
	//wwwダウンロード
	public void loadBGM(int Index){
		
		if(m_setup == false)
		{
			setup();
		}
		
		string strPlaySongFile  =  Application.temporaryCachePath + "/" + sound_name[Index];
		string strPlayUrl  =  "file://" + strPlaySongFile;
		m_www_audio[Index]   =   new WWW(strPlayUrl); 
	}
	
	//wwwダウンロード
	public void loadAllBGM(){
		for(int i = 0; i < sound_name.Length; i ++)
		{
			loadBGM(i);
		}
	}
	
	//特定ファイルの再生が可能かどうか チェック
	public  bool  isReadyToPlay(int Index){
		
		if( m_www_audio[Index].isDone  &&  m_www_audio[Index].audioClip.isReadyToPlay ){
			return  true;
		}
		
		return  false;
	}
	
	//音楽ファイルの再生が可能かどうか チェック
	public  bool  isAllReadyToPlay(){
		
		// Walks all 22 slots, so every track needs a started request, as loadAllBGM provides.
		for(int i = 0; i < m_sound_base_data.Length; i ++)
		{
			if(m_www_audio[i].isDone == false)
			{
				return  false;
			}
			
			// A finished request counts only once its clip also reports it can play.
			if(m_www_audio[i].audioClip.isReadyToPlay == false)
			{
				return  false;
			}
			
		}
		
		return  true;
	}
	
	//ダウンロードエラーのチェック
	public  bool  isAllReadyErrorCheck(){
		
		// Returns true at the first request with an error. False means no errors so far, not that
		// loading is complete.
		for(int i = 0; i < m_sound_base_data.Length; i ++)
		{
			
			if(m_www_audio[i].error != null)
			{
				return  true;
			}
			
		}
		
		return  false;
	}
	
	
	//引数が１つの時はLoopへ デフォルトでpause引数がない時は演奏
	public void setBGM_R(int Index, bool Loop = false, bool pause = false){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				obj[i].GetComponent<soundEntityScript>().fadeOut();
			}
		}
		GameObject instance = (GameObject)Instantiate(sound, this.transform.position, Quaternion.identity);
		instance.transform.position = Vector3.zero;
		instance.transform.parent = this.transform;
		instance.GetComponent<soundEntityScript>().setLoop(Loop);
		instance.GetComponent<soundEntityScript>().setLBGMFlag();
		instance.GetComponent<soundEntityScript>().setBGM(true,1.0f,pause);
		// Requires loadBGM_R(Index) to have started that request.
		m_sound_base_data_r[Index] = m_www_audio_r[Index].audioClip;
		instance.audio.clip = m_sound_base_data_r[Index];
	}
	
	
	
	//wwwダウンロード
	public void loadBGM_R(int Index){
		
		if(m_setup == false)
		{
			setup();
		}
		
		string strPlaySongFile  =  Application.temporaryCachePath + "/" + sound_name_r[Index];
		string strPlayUrl  =  "file://" + strPlaySongFile;
		m_www_audio_r[Index]   =   new WWW(strPlayUrl); 
	}
	
	
	
	//特定ファイルの再生が可能かどうか チェック
	public  bool  isReadyToPlay_R(int Index){
		
		if( m_www_audio_r[Index].isDone  &&  m_www_audio_r[Index].audioClip.isReadyToPlay ){
			return  true;
		}
		
		return  false;
	}
	
	//音楽ファイルの再生が可能かどうか チェック
	public  bool  isAllReadyToPlay_R(){
		
		// Needs loadBGM_R for all seven indexes, since nothing here loads the whole second table
		// at once.
		for(int i = 0; i < m_sound_base_data_r.Length; i ++)
		{
			if(m_www_audio_r[i].isDone == false)
			{
				return  false;
			}
			
			if(m_www_audio_r[i].audioClip.isReadyToPlay == false)
			{
				return  false;
			}
			
		}
		
		return  true;
	}
	
}
