/*
 * Extends the base stage with two movie screens found under the Live group. It puts the background
 * on the "Light" layer, switches the stage and character lights, and lets ARLiveManager set the
 * screen material.
 */
using UnityEngine;

public class ARLive_Stage : AR_BaseStage {
    private const string SCREEN_1_PASS = "stage/screen/screen1";
    /// <summary>
    /// The two paths differ only by a space before the 1; both children must exist under Live.
    /// </summary>
    private const string SCREEN_2_PASS = "stage/screen/screen 1";

    private GameObject m_Screen1;
    private GameObject m_Screen2;

    //************************************************
    // グループの取得
    public override void Setting(GameObject stageObject) {
        base.Setting(stageObject);

        Transform findScreen1 = Live.transform.FindChild(SCREEN_1_PASS);
        Transform findScreen2 = Live.transform.FindChild(SCREEN_2_PASS);
        m_Screen1 = findScreen1.gameObject;
        m_Screen2 = findScreen2.gameObject;
    
        int lightLayer = LayerMask.NameToLayer("Light");
        BackGround.layer  = lightLayer;
    }

    public override void drawMainStage(LightManager lightManager, bool enable, bool charaLight = false) {
        base.drawMainStage(lightManager, enable, charaLight);
        // The cast requires an ARLive_LightManager.
        ARLive_LightManager arLightManager = (ARLive_LightManager)lightManager;

        // charaLight takes precedence: the character light is on when charaLight is true or enable
        // is false, and the stage light is on only when enable is true and charaLight is false.
        if (charaLight) {
            arLightManager.StageLight.SetActive(false);
            arLightManager.CharaLight.SetActive(true);
        } else {
            if (enable) {
                arLightManager.StageLight.SetActive(true);
                arLightManager.CharaLight.SetActive(false);
            } else {
                arLightManager.StageLight.SetActive(false);
                arLightManager.CharaLight.SetActive(true);
            }
        }
    }

    // ステージのスクリーンにマテリアルを張り付ける
    public void SetScreen(Material setScreenMaterial) {
        // Both screens get the same material, so one movie shows on both.
        m_Screen1.renderer.material = setScreenMaterial;
        m_Screen2.renderer.material = setScreenMaterial;
    }
}
