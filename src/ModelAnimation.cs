using UnityEngine;

/// <summary>
/// キャラクターのモーション. Plays, pauses and resumes a motion on the object's Animation.
/// </summary>
public class ModelAnimation : MonoBehaviour
{
	private string m_MotionName;

	public void playMotion(string motionName)
	{
		m_MotionName = motionName;
		animation[motionName].speed = 1.0f;
		animation.Play(motionName);
	}

	public void pauseMotion()
	{
		animation[m_MotionName].speed = 0.0f;
	}

	public void resumeMotion()
	{
		animation[m_MotionName].speed = 1.0f;
	}
}
