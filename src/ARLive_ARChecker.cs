/*
 * Picks a package ID from the name of the current AR target's GameObject, mapping "AR_Scene0"
 * through "AR_Scene6" to Maker_1 through Maker_7, and opens that package in SaveManager if it is
 * not already open.
 */
using UnityEngine;

public class ARLive_ARChecker : AR_BaseChecker {

    //************************************************
    // 初期化
    protected override void Setting() {
        base.Setting();

        GameObject targetGameObject = ARTargetList[ARTargetNumber].gameObject;
        SaveManager.enumInst setPackage = SaveManager.enumInst.Maker_None;
        switch (targetGameObject.name) {
        case "AR_Scene0":
            setPackage = SaveManager.enumInst.Maker_1;
            break;
        case "AR_Scene1":
            setPackage = SaveManager.enumInst.Maker_2;
            break;
        case "AR_Scene2":
            setPackage = SaveManager.enumInst.Maker_3;
            break;
        case "AR_Scene3":
            setPackage = SaveManager.enumInst.Maker_4;
            break;
        case "AR_Scene4":
            setPackage = SaveManager.enumInst.Maker_5;
            break;
        case "AR_Scene5":
            setPackage = SaveManager.enumInst.Maker_6;
            break;
        case "AR_Scene6":
            setPackage = SaveManager.enumInst.Maker_7;
            break;
        }

        // Any other target name leaves Maker_None, and the method returns without opening
        // anything.
        if (setPackage == SaveManager.enumInst.Maker_None) {
            return;
        }

        if (SaveManager.isOpen(setPackage) == false) {
            SaveManager.openPackage(setPackage);
        }
    }
}
