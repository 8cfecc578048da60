/*
 * Touch handler whose execution ignores the character and only moves the stage and lights.
 */
using UnityEngine;

public class ARLive_Touch : AR_BaseTouch {
    public override void TouchStart(GameObject targetCamera) {
        base.TouchStart(targetCamera);
    }

    //************************************************
    // Touch実行
    public override void TouchExec(AR_BaseCharacter arChara, AR_BaseStage arStage, LightManager lightManager) {
        TouchExec_Stage(arStage, lightManager);
    }
}
