/*
 * Drives one spawned audio object. It starts playing on Start, then each Update ramps its volume
 * toward volume*distanceRate, or down to zero while fading. It destroys itself when the fade
 * reaches zero, or when playback has stopped while it is not paused. The sound scripts set its
 * flags and clip through the public methods and find it later by the "sound" tag.
 */
using UnityEngine;

public class soundEntityScript : MonoBehaviour {
	
	//フラグ
	[HideInInspector]public bool isBGM;
	[HideInInspector]public bool isInst;
	[HideInInspector]public bool isLBGM;
	private bool isFade;
	private bool isPausing;
	//外部変数
	public float volume = 1.0f;
	public float fadeRate = 1.0f;
	private float distanceRate = 1.0f;
	private float destBuffer = 1.0f;
	
	// Use this for initialization
	void Start () {

		audio.volume = volume*distanceRate;
		// A pause requested through setBGM is applied right after Play, so resume() continues from
		// the start.
		audio.Play();
		//一時停止フラグが立っていれば中断する
		if(isPausing) audio.Pause();
	}
	
	// Update is called once per frame
	void Update () {
		
		//フェードフラグが立っている場合
		if(isFade){
			audio.volume -= Time.deltaTime*fadeRate;
			//ボリュームが0以下になった時点でインスタンスを削除
			if(audio.volume <= 0){
				Destroy(gameObject);
			}
		}
		//それ以外でボリュームが規定量に達していなければ
		else{
			//規定量に向けて上昇
			if(audio.volume < volume*distanceRate){
				// Only rises toward the target. setVolume and setDistanceRate reach a lower target
				// by setting audio.volume directly.
				audio.volume += Time.deltaTime*fadeRate;
			}
		}
		
		//インスタンス作成後小一秒ほどplayingが行われていない時があるらしく
		//一秒ほどインターバルを作る
		if(destBuffer > 0)
		{
			// Checks for finished playback only about once per second, and never in the first
			// second after creation.
			destBuffer -= Time.deltaTime;
			return;
		}
		else
		{
			destBuffer = 1.0f;
		}
		
		//再生が完了したら削除する
		//ただし、BGMの場合はプログラマが意図しない限り削除しない。
		if (audio.isPlaying == false && isPausing == false) {
			Destroy(gameObject);			
		}		

	}
	
	//利用できる関数
	
	//サウンドエフェクトが暫時小さくなり、消滅する
	public void fadeOut(){
		isFade = true;
	}
	
	//繰り返すかどうかを選択する
	public void setLoop(bool val){
		audio.volume = 0;
		audio.loop = val;
	}
	
	public void setLBGMFlag(){
		isLBGM = true;
	}
	
	public void setBGM(bool val, float set_volume = 1.0f, bool pause = false){
		audio.volume = 0;
		volume = set_volume;
		isBGM = val;
		if(pause){
			isPausing = true;
		}
	}
	
	public void pause() {
		if(audio.isPlaying){
			isPausing = true;
			audio.Pause();
		}
	}
	
	public void resume() {
		if(isPausing){
			isPausing = false;
			audio.Play();
		}
	}
	
	
	public void stop() {
		isPausing = false;
		Destroy(this.gameObject);
	}

	public void play()
	{
		isPausing = false;
		audio.Play();
	}
	
	public void setVolume(float val) {
		volume = val;
		audio.volume = volume*distanceRate;
	}
	
	public void setDistanceRate(float val)
	{
		distanceRate = val;
		audio.volume = volume*distanceRate;
	}
	
	public float getPlayTime()
	{
		return audio.time;
	}
	
}
