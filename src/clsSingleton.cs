/*
 * Generic MonoBehaviour base that caches one instance of T per type. Instance looks it up in the
 * scene on first use, and Awake destroys any further component that is not the cached one.
 */
using UnityEngine;

//============================================================
//シングルトンの継承クラス
//クラスを他のクラスからでも情報を取得、更新できるようにする
//============================================================
public class clsSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;
	// 使い方
	// ・継承クラスは new() を使わない
	// ・.isAlive()はInstanceの存否
	// Instanceは instanceが未登録のとき既存のオブジェクトから登録を試みる
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				// Each closed generic type has its own static field. The lookup repeats while the
				// result is null.
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
	
	/*	Instnceを初期化してOK?
	 	sceneが切り替わったらオブジェクトと共に削除されていて欲しい
	 	1度Initする("使う")と以降初期化されない
	 */
	public void setInstance()
	{
		if (instance == null)
		{
			instance = (T)FindObjectOfType(typeof(T));
		}
	}

	// 初期化
	protected virtual void Awake()
	{
		CheckInstance();	// 2つ以上あれば自分を破棄 
	}
	
	//instanceがあれば、Destroyする
	protected bool CheckInstance()
	{
		if (this == Instance)
		{
			return true;
		}
		// Destroy(this) removes only this component; its GameObject stays.
		Destroy(this);
		return false;
	}
	
	//アプリ終了時にDestroyする
	void OnApplicationQuit()
	{ 
		Destroy(this);
	}
}
