/*
 * Abstract base that receives the recognized target's stage and character models from the checker
 * and stores the marker's maker type and an AR-view flag. Subclasses must implement the two model
 * setters. SetFreeMakerFlag does nothing unless overridden.
 */
using UnityEngine;

public abstract class AR_BaseSceneManager : MonoBehaviour
{
	//==============
    //  メーカー
    //==============
    // ※ 個数を減らす可能性があるけど、とりあえず、8でとっておく
    public enum eumMakerType
    {
        MakerType_1 = 0,
        MakerType_2,
        MakerType_3,
        MakerType_4,
        MakerType_5,
        MakerType_6,
        MakerType_7,
        MakerType_8,
        MakerTypeMax,
    }

    // セットしたメーカー
    private eumMakerType m_MakerType;

    // ARビュー
    private bool m_ARView;

    public abstract void SetCharaModel( GameObject setChara );
    public abstract void SetStageModel( GameObject setStage );

    protected AR_BaseSceneManager(){
    }

    public bool ARViewP
    {
        set{ m_ARView = value; }
        get{ return m_ARView; }
    }

    protected eumMakerType MakerType
    {
        set{ m_MakerType = value; }
        get{ return m_MakerType; }
    }

    public void SetMakerType( eumMakerType setMakerType )
    {
        m_MakerType = setMakerType;
    }

    // フリー用。シーンチェンジをできないようにする
    public virtual void SetFreeMakerFlag( bool flg ){
    }
}
