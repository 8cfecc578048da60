using UnityEngine;

/// <summary>
/// ArヘルプページUI管理
/// </summary>

//ヘルプページ管理
public class HelpPageController : MonoBehaviour 
{
	/// <summary>
	/// 終端の決定.
	/// </summary>
	/// <param name="min">Minimum.</param>
	/// <param name="max">Max.</param>
	public void setPanelScale(int min, int max)
	{
		int count = transform.childCount;
		for (int cnt = 0; cnt < count; ++cnt)
		{
			transform.GetChild( cnt ).gameObject.SetActive( min <= cnt && cnt <= max );
		}
	}
}
