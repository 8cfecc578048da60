/*
 * Plays the character's motions by ID and pauses or resumes its model animation on request from
 * ARLiveManager.
 */
using UnityEngine;

public class ARLive_Chara : AR_BaseCharacter {
    // モーションの名前
    readonly string[] CHARA_MOTION_NAMES = {
        "anim_dance",
        "anim_dance",
    };

    // モーションのID設定列挙
    public enum enmMotionID {
        WAIT = 0,
        LIVE,
    }

    const string PARTICLE_NAME      = "gff_glitter";

    //************************************************
    // モーション再生走査
    public void PlayMotion(enmMotionID playMotion) {
        // The enum value indexes CHARA_MOTION_NAMES, so WAIT and LIVE currently play the same clip
        // name.
        PlayMotion(CHARA_MOTION_NAMES[(int)playMotion]);
    }

    // モーションPause
    public void PauseMotion() {
        ModelAmimation.pauseMotion();
    }

    // モーションResume
    public void ResumeMotion() {
        ModelAmimation.resumeMotion();
    }
}
