using UnityEngine;

[RequireComponent(typeof(MMT.MobileMovieTexture))]
public class AR_Movie : MonoBehaviour {

	private bool m_bOutofScreen = false;

	private MMT.MobileMovieTexture m_movieTexture = null;
	//サウンドマネージャへの参照
	private soundScript_dl m_sound;

	//動画を再生するフラグ
	private bool m_playMovie = false;
	private bool m_Pause = false;
	//Start
	private bool m_Start = false;

	private bool m_TypeR = false;

	//動画と一緒に再生するオーディオファイルの番号
	public int m_movieSoundNo;
	
	void Awake()
	{
		m_movieTexture = GetComponent<MMT.MobileMovieTexture>();
	}
	// Use this for initialization
	void Start () {
		m_sound = clsSingleton<soundScript_dl>.Instance;
		//最初は表示しない
		this.transform.localScale = Vector3.zero;
		//最初は当たり判定で消えちゃうので、切っておく
		SetColliderEnable(false);
		m_movieTexture.Stop();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_Start){
			if(!m_movieTexture.isPlaying && !m_movieTexture.pause)
			{
				m_movieTexture.Play();
				m_movieTexture.Stop();
				m_Start = false;
			}
		}
	}

	/*
	 * 動画再生後一時停止
	 */
	public void PlayStop(){
		m_movieTexture.Play();
		m_movieTexture.pause = true;

		if (!m_TypeR) {
			//動画とオーディオ再生
			m_sound.setBGM (m_movieSoundNo, false, true);
		} else {
			//動画とオーディオ再生
			m_sound.setBGM_R (m_movieSoundNo, false, true);
		}
	}

	/*
	 * 動画再生
	 */
	public void PlayStop2(){
		m_movieTexture.Play();
		if (!m_TypeR) {
			//動画とオーディオ再生
			m_sound.setBGM (m_movieSoundNo, false, true);
		} else {
			//動画とオーディオ再生
			m_sound.setBGM_R (m_movieSoundNo, false, true);
		}

	}

	/// <summary>
	/// Sets the path.
	/// </summary>
	/// <param name="path">Path.</param>
	public void setPath(string path,int sound_no){
		m_movieTexture.Path = path;
		setSoundNo(sound_no);

		m_TypeR = false;
	}
	public void setPath2(string path,int sound_no){
		m_movieTexture.Path = path;
		setSoundNo(sound_no);

		m_TypeR = true;
	}
	
	/// <summary>
	/// Sets the sound number.
	/// </summary>
	/// <param name="no">No.</param>
	public void setSoundNo(int no){
		m_movieSoundNo = no;
	}
	
	/// <summary>
	/// 現在の動画の再生ポジションを返す
	/// </summary>
	/// <returns>The current time.</returns>
	public double getCurrentTime(){
		return m_movieTexture.playPosition;
	}
	
	/// <summary>
	/// 動画のオーディオ再生
	/// </summary>
	public void playMovieSound(){
		if(!m_playMovie){
			m_sound.resumeBGM();
		}
	}
	
	/// <summary>
	/// 動画再生
	/// </summary>
	public void playMovie(){
		if(!m_playMovie){
			m_Start = true;
			m_Pause = false;
			m_movieTexture.pause = false;
			m_movieTexture.Play();
			m_sound.resumeBGM();
			m_playMovie = true;
		}else{
			resumeMovie();
			m_Pause = false;
		}
	}
	
	/// <summary>
	/// 動画の一時停止
	/// </summary>
	public void pauseMovie(){
		if(m_playMovie && !m_Pause){
			m_Pause = true;
			m_movieTexture.pause = true;
			m_sound.pauseBGM();
		}
	}
	
	/// <summary>
	/// 画像再開
	/// </summary>
	public void resumeMovie(){
		if(m_playMovie && m_Pause){
			m_Pause = false;
			m_movieTexture.pause = false;
			m_sound.resumeBGM();
		}
	}
	
	/// <summary>
	/// 動画停止
	/// </summary>
	public void stopMovie(){
		m_sound.stopBGM();
		if(m_playMovie){
			m_Pause = false;
			if(m_movieTexture.isPlaying){
				m_movieTexture.Stop();
			}
			m_playMovie = false;
			m_movieTexture.pause = false;
			m_Start = false;
		}
	}
	
	public bool isPlaying(){
			return m_movieTexture.isPlaying || m_sound.isPlayng() || m_Pause;
	}
	
	public void setMovieEndPotision(){
		m_movieTexture.playPosition = m_movieTexture.duration;
	}
	

	public void setMovieStartPotision(){
		m_movieTexture.playPosition = 0;
	}	

	void OnBecameVisible()
	{
		Debug.Log("test Became visible");
		m_bOutofScreen = false;
	}
	void OnBecameInvisible()
	{
		Debug.Log("test Became Invisible");
		m_bOutofScreen = true;
	}
	
	/// <summary>
	/// 画面外に出たか
	/// </summary>
	public bool IsOutofScreen
	{
		get
		{
			return m_bOutofScreen;
		}
	}

	/// <summary>
	/// Enables or disables the sphere collider.
	/// </summary>
	/// <param name="bEnable">If set to <c>true</c> the collider is enabled.</param>
	public void SetColliderEnable( bool bEnable )
	{
		SphereCollider collider = gameObject.GetComponent< SphereCollider >();
		if(collider)
		{
			collider.enabled = bEnable;
		}

	}
}
