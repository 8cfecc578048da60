using UnityEngine;

/// <summary>
/// マーカーのターゲット. SmartAREffector fills result_ for targetID every frame.
/// </summary>
public class TargetEffector : MonoBehaviour
{
	public string targetID;

	[HideInInspector]
	public smartar.RecognitionResult result_;

	// 今認識されているか
	public bool IsShown
	{
		get { return result_.isRecognized_; }
	}
}
