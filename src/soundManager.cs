/*
 * Singleton audio manager that represents each sound as its own GameObject: a copy of the sound
 * prefab parented under the manager, with its clip taken from the bgm, se or instrument arrays.
 * Later control searches the scene for tagged objects and reads the soundEntityScript flags isBGM,
 * isLBGM and isInst to decide whether to fade, pause, resume or destroy each one. Creation is
 * capped by maxEntity, and playSound2 uses a separate tag so its sounds are counted and found
 * apart from the rest.
 */
using UnityEngine;

public class soundManager : clsSingleton<soundManager>
{
	/// <summary>
	/// Creation is refused only once more than 128 tagged objects exist, so the 129th is still
	/// made: with 128 present, 128 &gt; 128 is false.
	/// </summary>
	private const int maxEntity = 128;
	/// <summary>
	/// Methods searching tag "sound" call GetComponent&lt;soundEntityScript&gt;() on each hit, so
	/// every object with that tag must carry that component.
	/// </summary>
	public GameObject sound;				//共用サウンド用のオブジェクト

	public AudioClip[] bgm;					//BGMリスト
	public AudioClip[] se;					//SEリスト
	public AudioClip[] instrument;			//楽譜リスト
	public AudioClip instrument_Full;		//楽譜（一曲版）

	public enum enmSE
	{
		AROk,
		SoupApplause,
		Applause,
		StageFall,
		StageFall2,
		OK,
		ScreenOn,
		DollChange,
		ModelChange,
		ModelChange2,
		MsgWindow,
		Sign,
		Shutter,
	}

	/// <summary>
	/// bgmのインデックス.
	/// </summary>
	public enum enmWave
	{
		Bgm_Map_0 = 0,
	}
	public enum enmBGM
	{
		BGM_LIVE_NORMAL = 1,
	}

//-----------------------------------------------------
// Awake is called when the script instance is being loaded.
//-----------------------------------------------------
override protected void Awake ()
{
    base.Awake();

	// This object is kept across scene loads only when CheckInstance returns true.
	setInstance();

	// Taking dont Destory to Scene
	if (CheckInstance())
	{
	    DontDestroyOnLoad(this.gameObject);
	}
}


//-----------------------------------------------------
// 全サウンド停止
//-----------------------------------------------------
public void muteSound()
{
	//すべて消す
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	// FindGameObjectsWithTag returns only active objects, so inactive sounds escape every search
	// here. BGM entities fade out, while everything else, instruments included, is destroyed at
	// once.
	for(int i=0;i<obj.Length;i++)
	{
		if( obj[i].GetComponent<soundEntityScript>().isBGM)	obj[i].GetComponent<soundEntityScript>().fadeOut();
		else Destroy(obj[i]);

	}
}

//-----------------------------------------------------
// BGM停止
//-----------------------------------------------------
public void muteBGM()
{
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	for(int i=0;i<obj.Length;i++)
	{
		if( obj[i].GetComponent<soundEntityScript>().isBGM)	obj[i].GetComponent<soundEntityScript>().fadeOut();
	}
}

//-----------------------------------------------------
// SE停止
//-----------------------------------------------------
public void muteSE()
{
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	for(int i=0;i<obj.Length;i++)
	{
		// Instrument and BGM entities survive, and an entity flagged only isLBGM is destroyed.
		if( 
			false == obj[i].GetComponent<soundEntityScript>().isBGM &&
			false == obj[i].GetComponent<soundEntityScript>().isInst 
		)
			Destroy(obj[i]);
	}
}

//-----------------------------------------------------
// 楽譜参照解除
//-----------------------------------------------------
public void ReleaseInst()
{
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	for(int i=0;i<obj.Length;i++)
	{
		if( obj[i].GetComponent<soundEntityScript>().isInst)
			Destroy(obj[i]);

	}
}

//-----------------------------------------------------
// BGM再生
//-----------------------------------------------------
public void setBGM(int Index)
{
	// すでに流していたらとめる
	GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
	for ( int i = 0; i < obj.Length; i++ )
	{ 
		if ( obj[i].GetComponent<soundEntityScript>().isBGM )
		{
            obj[i].GetComponent<soundEntityScript>().fadeOut();
		}
	}

	// Old BGM entities are only told to fade out, not destroyed, before the new looping entity is
	// created from bgm[Index]; none of these methods calls Play itself.
	GameObject instance = (GameObject)Instantiate ( this.sound, this.transform.position, Quaternion.identity );
	instance.transform.parent = this.transform;

	instance.GetComponent<soundEntityScript>().setLoop(true);
	instance.GetComponent<soundEntityScript>().setBGM(true, 0.5f, false);
	instance.audio.clip = this.bgm[Index];

}

//-----------------------------------------------------
// BGM再生中か？
//-----------------------------------------------------
public bool isPlayBGM()
{
	var obj = GameObject.FindGameObjectsWithTag("sound");
	for(int i = 0; i < obj.Length; i++)
	{
		// BGMであれば取得してループ終了
		if( obj[i].GetComponent<soundEntityScript>().isBGM)	return true;
	}

	// ここまで来たらBGMを流していない
	return false;
}


public void stopBGM()
{
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	for(int i=0;i<obj.Length;i++)
	{
		if(obj[i].GetComponent<soundEntityScript>().isBGM)
		{
			obj[i].GetComponent<soundEntityScript>().fadeOut();
		}
	}

}
public void stopBGM2()
{
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	for(int i=0;i<obj.Length;i++)
	{
		if(obj[i].GetComponent<soundEntityScript>().isBGM)
		{
			// Differs from stopBGM only in calling setVolume(0.0f) before fadeOut; stopLBGM2 does
			// the same for isLBGM entities.
			obj[i].GetComponent<soundEntityScript>().setVolume( 0.0f );
			obj[i].GetComponent<soundEntityScript>().fadeOut();
		}
	}
}


public void stopLBGM()
{
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	for(int i=0;i<obj.Length;i++)
	{
		if(obj[i].GetComponent<soundEntityScript>().isLBGM)
		{
			obj[i].GetComponent<soundEntityScript>().fadeOut();
		}
	}
}
public void stopLBGM2()
{
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	for(int i=0;i<obj.Length;i++)
	{
		if(obj[i].GetComponent<soundEntityScript>().isLBGM)
		{
			obj[i].GetComponent<soundEntityScript>().setVolume( 0.0f );
			obj[i].GetComponent<soundEntityScript>().fadeOut();
		}
	}
}
//-----------------------------------------------------
// SE再生
//-----------------------------------------------------
public GameObject playSound(int Index)
{
	// The cap counts only objects tagged "sound"; playSound2 objects are tagged "sound2" and are
	// counted separately against the same limit.
	if ( GameObject.FindGameObjectsWithTag("sound").Length > maxEntity )
	{
		return null;
	}

	GameObject instance = (GameObject)Instantiate ( sound, transform.position, Quaternion.identity );

	instance.transform.parent = transform;
	instance.audio.clip = se[Index];

	return instance;
}


public GameObject playSound2(soundManager.enmSE Index){
	if( GameObject.FindGameObjectsWithTag("sound2").Length > maxEntity ) return null;

	GameObject instance = (GameObject)Instantiate(sound,transform.position,Quaternion.identity);
	// Tagging this copy "sound2" keeps it out of every search on "sound", so the mute, stop and
	// release methods never touch it, and isPlaySound2 tracks these alone. The other creators set
	// no tag, so their objects are found only through the tag the prefab carries.
	instance.tag="sound2";
	instance.transform.parent = transform;
	instance.audio.clip=se[(int)Index];

	return instance;
}
//サウンド２が再生されているか？
public bool isPlaySound2()
{
	if( GameObject.FindGameObjectsWithTag("sound2").Length > 0 )	return true;
	else return false;
}

public GameObject playSound(soundManager.enmSE Index)
{
	if ( GameObject.FindGameObjectsWithTag("sound").Length > maxEntity )
	{
		return null;
	}

	GameObject instance = (GameObject)Instantiate ( sound, transform.position, Quaternion.identity );

	instance.transform.parent = transform;
	instance.audio.clip = se[(int)Index];

	return instance;
}

//-----------------------------------------------------
// 楽譜再生
//-----------------------------------------------------
public GameObject performInst(int Index)
{
	if( GameObject.FindGameObjectsWithTag("sound").Length > maxEntity ) return null;

	GameObject instance = (GameObject)Instantiate(sound,transform.position,Quaternion.identity);
	// isInst marks the entity for ReleaseInst, pauseInst, resumeInst and isPlayInst, and keeps it
	// out of muteSE.
	instance.GetComponent<soundEntityScript>().isInst = true;
	instance.transform.parent = transform;
	instance.audio.clip=instrument[Index];

	return instance;
}
//-----------------------------------------------------
// 楽譜（全部）をぶっこ抜き
//-----------------------------------------------------
public GameObject performInstFull(){
	if( GameObject.FindGameObjectsWithTag("sound").Length > maxEntity ) return null;

	GameObject instance = (GameObject)Instantiate(sound,transform.position,Quaternion.identity);
	instance.GetComponent<soundEntityScript>().isInst = true;
	instance.transform.parent = transform;
	instance.audio.clip=instrument_Full;

	return instance;
}

//--------------------------------
//楽譜の一時停止
//--------------------------------
public void pauseInst()
{
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	for(int i=0;i<obj.Length;i++)
	{
		if(obj[i].GetComponent<soundEntityScript>().isInst)
		{
			obj[i].GetComponent<soundEntityScript>().pause();
		}
	}

}
//--------------------------------
//楽譜一時停止から復帰
//--------------------------------
public void resumeInst()
{
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	for(int i=0;i<obj.Length;i++)
	{
		if(obj[i].GetComponent<soundEntityScript>().isInst)
		{
			obj[i].GetComponent<soundEntityScript>().resume();
		}
	}
}
//--------------------------------
//楽譜・プレイ中か？
//--------------------------------
public bool isPlayInst()
{
	GameObject[] obj=GameObject.FindGameObjectsWithTag("sound");
	for(int i=0;i<obj.Length;i++)
	{
		if(obj[i].GetComponent<soundEntityScript>().isInst)
		{
			return true;
		}
	}
	return false;
}





public GameObject seOK()
{
	// Shorthand for playSound(enmSE.OK), returning null when the cap is hit.
	return playSound(enmSE.OK);
	
}
}
