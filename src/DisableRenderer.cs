/*
 * Turns off every Renderer on this object and its children each frame, undoing any re-enabling.
 */
using UnityEngine;

public class DisableRenderer : MonoBehaviour {
		
	void Start () 
	{
	}
	
	void Update ()
	{
		showOrHideChildrens(false);
	}

	private void showOrHideChildrens(bool enabled) {
		var renderers = GetComponentsInChildren<Renderer>();
		foreach(var renderer in renderers) {
			renderer.enabled = enabled;
		}
	}	
}
