/*
 * Static wrapper over PlayerPrefs that stores unlock flags for seven makers, first-boot and
 * per-mode first-visit flags, per-scene visit counters, and a nine-entry best record with its
 * total. Every enum is cast to int and used as an index into its matching key array, so enum order
 * and array order must stay aligned. Flags are stored as 1, and a missing key reads as 0.
 */
using UnityEngine;

// セーブデータ関係を管理.


public static class SaveManager
{
	
    /// <summary>
    /// Indexes keyCountName; its six values match the six keys in order.
    /// </summary>
    public enum SceneCountID
    {
        Title,
		AR,
        Credit,
		MiniDoll,
		Stamp,
		Recode,
    };

	/// <summary>
	/// Maker_1 is 0 so that it indexes keyArray directly; InstNum equals the count of makers (7)
	/// and serves as the loop bound.
	/// </summary>
	public enum enumInst
	{
		Maker_None = -1,
		Maker_1,
		Maker_2,
		Maker_3,
		Maker_4,
		Maker_5,
		Maker_6,
		Maker_7,
		InstNum,
	}
	
	static readonly string[] keyArray =
	{
		"key_Maker_1",
		"key_Maker_2",
		"key_Maker_3",
		"key_Maker_4",
		"key_Maker_5",
		"key_Maker_6",
		"key_Maker_7",
	};
	
	static readonly string firstBootKey = "firstBoot";
	public const int SceneCountMax = 4;
	static readonly string bestRecordKey = "BestRecord";
	static readonly string totalRecordKey = "totalRecord";
	
	/// <summary>
	/// Indexes keyMode; its ten values match the ten keys in order.
	/// </summary>
	public enum enmMode
	{
		title = 0,
		ar,
		miniDoll,
		listen,
		listenResult, 
		play,
		playResult,
		specialOP,
		stamp,
		record,
	};
	
	static readonly string[] keyMode =
	{
		"key_Title",
		"key_AR",
		"key_MiniDoll",
		"key_Listen",
		"key_ListenResult",
		"key_Play",
		"key_PlayResult",
		"key_SpecialOP",
		"key_Stamp",
		"key_Recode",
	};
	
	
    static readonly string[] keyCountName =
    {
		"keyCount_Title",
		"keyCount_AR",
		"keyCount_Credit",
		"keyCount_MiniDoll",
		"keyCount_Stamp",
		"keyCount_Recode",
    };
	
	
	public static void openPackage(enumInst val)
	{
		PlayerPrefs.SetInt(keyArray[(int)val], 1);
	}
	
	public static bool isOpen(enumInst val)
	{
		return PlayerPrefs.GetInt(keyArray[(int)val], 0) == 1;
	}
	
	/// <summary>
	/// Counts opened makers in an unbroken run from Maker_1: with Maker_1 and Maker_2 open and
	/// Maker_3 closed it returns 2, and with all open it returns 7.
	/// </summary>
	public static int isOpenCnt()
	{
		int i = 0;

		for (i=0; i<(int)enumInst.InstNum; ++i)
		{
			if( PlayerPrefs.GetInt(keyArray[i], 0) == 0 )
			{
				// 未開封のパックあり.
				break;
			}
		}
		
		return i;
	}
	
	// 初回起動かのチェック.
	public static bool checkFirstBoot()
	{
		// Reading has a side effect: the first call writes the flag and returns true, and every
		// later call returns false.
		if (PlayerPrefs.GetInt(firstBootKey, 0) == 1)
		{
			return false;
		}
		PlayerPrefs.SetInt(firstBootKey, 1);
		return true;
	}
	
	// 初回クリア系フラグ関係.
	public static bool checkFirstMode(enmMode mode)
	{
		// A mode's flag is consumed on first read, so each mode reports true once.
		if (PlayerPrefs.GetInt(keyMode[(int)mode], 0) == 0)
		{
			PlayerPrefs.SetInt(keyMode[(int)mode], 1);
			return true;
		}
		return false;
	}
	
	
	// ゲーム起動回数のカウントを追加.
	public static void AddSceneCount(SceneCountID sceneID)
	{
		// Read, increment, write; a counter with no key starts at 0, so the first call stores 1.
		int counter = GetSceneCount( sceneID );
		
		SetSceneCount( sceneID, ++counter );
	}

	public static void SetSceneCount( SceneCountID sceneID, int val )
	{
		int id = (int)sceneID;

		PlayerPrefs.SetInt(keyCountName[id], val);	
	}
	
	

	public static void reset()
	{
		// DeleteAll clears every PlayerPrefs key in the app, not only the ones defined here.
		PlayerPrefs.DeleteAll();
	}
	
	public static void setBestRecord( int[] score )
	{
		int total = 0;
		
		// score must hold at least nine entries, which are stored as BestRecord0 through
		// BestRecord8; their sum is kept under a separate key.
		for( int i=0; i<9; i++ )
		{
			total += score[i];
			PlayerPrefs.SetInt( bestRecordKey+i, score[i] );
		}
		
		PlayerPrefs.SetInt( totalRecordKey, total );
	}
	
	public static int[] getBestRecord()
	{
		int[]		ret = new int[9];
		
		for( int i=0; i<9; i++ )
		{
			// Entries with no stored key stay at the array default of 0.
			if( PlayerPrefs.HasKey( bestRecordKey+i ) )
			{
				ret[i] = PlayerPrefs.GetInt( bestRecordKey+i , 0 );
			}
		}
		
		return ret;
	}
	
	public static bool hazBestRecord()
	{
		// setBestRecord writes all nine entries together, so the presence of entry 0 is taken to
		// mean a full record exists.
		return PlayerPrefs.HasKey( bestRecordKey+0 );
	}
	
	public static int getBestRecordTotal()
	{
		return PlayerPrefs.GetInt( totalRecordKey , 0 );
	}
	
	

    public static int GetSceneCount(SceneCountID sceneID)
	{
		return PlayerPrefs.GetInt(keyCountName[(int)sceneID], 0);
	}
	
    public static void DebugSceneCountDraw(SceneCountID sceneID, string sceneName)
    {
        int count = GetSceneCount(sceneID);
        GUI.TextField(new Rect(0, Screen.height - 20, 150, 20), sceneName + " COUNT :" + count);
    }
	
}
