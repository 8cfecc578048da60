/*
 * Eases a preview object, sized to the screen's aspect ratio, toward the scale target that show,
 * hide or close set, after a half-second delay on show.
 */
using UnityEngine;

public class previewScript : MonoBehaviour
{
	Vector3 standardScale ;
	float currentS,targetS;

	private GameObject _dirLight = null;
	private float delay = 0.5f;
	
	// Use this for initialization
	void Start ()
	{
		standardScale = new Vector3( (float)Screen.width / Screen.height, 1f, 1f );
	
		transform.localScale =  Vector3.zero;

		currentS = 0.0f ;
		targetS = 0.0f;
	}
	// Update is called once per frame
	void Update ()
	{
		//変化しなければ即終了
		if( currentS == targetS) return;

		//時間経過待ち
		if (delay > 0.0f)
		{
			delay -= Time.deltaTime;
			return;
		}

		//なめらかに↓
		if(  Mathf.Abs( currentS - targetS ) <= 0.001f ) currentS = targetS;	//0.001ぐらいなら追いつく

		// Each frame closes a tenth of the gap: opening from 0 gives 0.1, 0.19, 0.271, and within
		// 0.001 the value snaps to the target, ending the updates.
		currentS =  currentS*0.9f + targetS*0.1f;


		transform.localScale =  standardScale * currentS;
	}

	public void show()
	{
		targetS = 1.0f;

		//すぐに処理へ移ってしまうのでディレイを挿入
		delay = 0.5f;
	}
	public void hide()
	{
		targetS = 0.0f;
	
		Destroy(_dirLight);
	}

	public void close()
	{
		targetS = currentS = 0.0f;
		transform.localScale =  Vector3.zero;
	}
}
