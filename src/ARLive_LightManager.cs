/*
 * Adds light control for the live stage: named light cones, rotating projectors, separate stage
 * and character directional lights, and playback of the fader object's animation. ARLiveManager
 * uses it to play, freeze, rewind or end the light animation and to toggle the cones and
 * projectors, and ARLive_Stage uses it to switch between the stage and character lights.
 */
using UnityEngine;

public class ARLive_LightManager : LightManager {
    private GameObject m_StageLight;
    private GameObject m_CharaLight;
    private GameObject[] m_LightCone;
    private TweenRotation[] m_ProjectorRotate;

    public GameObject StageLight {
        get {
            return m_StageLight;
        }
    }

    public GameObject CharaLight {
        get {
            return m_CharaLight;
        }
    }

    //************************************************
    // 初期化
    protected override void Start() {
        base.Start();

        // LightObjectsグループを一時的に有効にする
        bool parentState = AllLightObject.transform.parent.gameObject.activeSelf;
        // Temporarily activates the light group, because GetComponentsInChildren without
        // includeInactive and GameObject.Find both skip inactive objects. The group's original
        // state is restored at the end of Start.
        AllLightObject.transform.parent.gameObject.SetActive(true);
        LightMark[] lightMarkList = AllLightObject.GetComponentsInChildren<LightMark>();
        // m_LightCone runs parallel to m_LightConeList: each entry is the first LightMark object
        // with that name, and stays null when none matches.
        m_LightCone = new GameObject[m_LightConeList.Length];
        for(int i = 0; i < m_LightConeList.Length; i++) {
            for(int j = 0; j < lightMarkList.Length; j++) {
                if(m_LightConeList[i] != lightMarkList[j].gameObject.name) {
                    continue;
                }
                m_LightCone[i] = lightMarkList[j].gameObject;
                break;
            }
        }
        ChangeLightLayer();

        // 回転するプロジェクタ
        m_ProjectorRotate = AllLightObject.GetComponentsInChildren<TweenRotation>();

        // ステージ照明
        Transform findObj = this.transform.FindChild("Directional light");
        if(findObj != null) {
            m_StageLight = findObj.gameObject;
        }

        // キャラクタ照明
        m_CharaLight = GameObject.Find("Standard Directional light");

        // ライトグループを元にもどす
        AllLightObject.transform.parent.gameObject.SetActive(parentState);
    }

    //************************************************
    // アニメーション再生
    public void PlayAnimation(string playName) {
        // Only the fader object's animation is affected.
        FaderObject.animation.Play(playName);
    }

    //************************************************
    // アニメーションストップ
    public void StopAnimation() {
        FaderObject.animation.Stop();
    }

    //************************************************
    // アニメーションのフレーム開始時間
    public void StartAnimationFrame() {
        // Rewinds the fader's current clip to time 0 without changing its speed.
        FaderObject.animation[FaderObject.animation.clip.name].time = 0.0f;
    }

    //************************************************
    // アニメーションのフレーム終了時間
    public void EndAnimationFrame() {
        // Jumps the clip to its full length, its last frame.
        FaderObject.animation[FaderObject.animation.clip.name].time
            = FaderObject.animation[FaderObject.animation.clip.name].length;
    }

    //************************************************
    // アニメーション再生速度変更
    public void OnAnimation(bool bOn) {
        // Speed 0 freezes the clip at its current time and 1 resumes it, which is how pause and
        // resume work without rewinding.
        AnimationState animState = FaderObject.animation[FaderObject.animation.clip.name];
        if(bOn) {
            animState.speed = 1.0f;
        } else {
            animState.speed = 0.0f;
        }
    }

    //************************************************
    // ライトON,OFF
    public override void LightActive(bool bActive) {
        // Cones with no matching LightMark are null and are skipped.
        foreach(GameObject lightObj in m_LightCone) {
            if(lightObj != null) {
                lightObj.SetActive(bActive);
            }
        }
    }

    public void ProjectorRotateActive(bool bActive) {
        foreach(TweenRotation lightRotate in m_ProjectorRotate) {
            // Disabling the TweenRotation components stops the projectors turning where they are;
            // enabling resumes them.
            lightRotate.enabled = bActive;
        }
    }

    // エフェクト用にライトのレイヤー変更
    public void ChangeLightLayer() {
        // Every found cone moves to the "Light" layer, the same layer ARLive_Stage gives the
        // background.
        int setLayer = LayerMask.NameToLayer("Light");

        foreach(GameObject lightObj in m_LightCone) {
            if(lightObj == null) {
                continue;
            }
            lightObj.layer = setLayer;
        }
    }
}
