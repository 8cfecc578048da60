/*
 * Captures the screen to a timestamped PNG under Application.persistentDataPath, optionally
 * registers it with the Android gallery, and loads it back as a texture on a target object.
 * TakeScreenShot stores the path, flag and target in fields that the coroutines it starts read
 * later, so another call before they finish changes what they use.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class screenshotScript : MonoBehaviour
{
	GameObject tgtObj;
	Texture2D previewTex;

	bool isRegister;
	private string dataPath;
	private string fileName;

	private string latestScreenshotPath = string.Empty;

	public string getLatestDataPath()
	{
		if (this.latestScreenshotPath == string.Empty)
		{
			return string.Empty;
		}
		return "file://" + this.latestScreenshotPath.Replace ("\\","/");
	}


	public void TakeScreenShot(bool isRegisterToMedia, GameObject previewTarget)
	{
		this.latestScreenshotPath = string.Empty;

		DateTime dt = DateTime.Now;
		// Names have one-second resolution, so two shots in the same second share a file name and
		// the later write replaces the earlier file.
		this.fileName = "screenshot_" + dt.ToString ("yyyyMMddHHmmss");
		this.dataPath = Application.persistentDataPath + "/" + this.fileName + ".png";
		
		this.tgtObj = previewTarget;
		this.isRegister = isRegisterToMedia;
		
		StartCoroutine ("_TakeScreenShot");

		if (this.isRegister)
		{
			StartCoroutine (
				WaitUntilFinishedWriting (
					()=>{
						this.registerGallery(	this.fileName ,this.dataPath );
					} 
				)
			);
		}

		if (this.tgtObj != null)
		{
			StartCoroutine ( "_getLatestScreenShotAsTexture" );
		}
	}

	private IEnumerator _TakeScreenShot()
	{
		yield return new WaitForEndOfFrame ();

		Texture2D tex = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply ();

		byte[] bytes = tex.EncodeToPNG ();
		Destroy (tex);
		 
		File.WriteAllBytes (this.dataPath, bytes );
		this.latestScreenshotPath = this.dataPath;
	}


	private bool registerGallery(string title, string path)
	{
		bool isDone = false;
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaObject plugin = new AndroidJavaObject(
				"net.quadato.screenshot.AddGallery"
			);
			isDone = plugin.CallStatic<bool>("RegisterImage",title, path);

			// Androidプラグインの解放漏れを回避
			plugin.Dispose();
		}

		return isDone;
	}

	/// <summary>
	/// Polls once per frame until the PNG exists, then runs the callback; registerGallery does
	/// nothing except on Android.
	/// </summary>
	private IEnumerator WaitUntilFinishedWriting(System.Action callback)
	{
		// 指定パスにファイルが書き込まれるのを待つ
		while( !File.Exists( this.dataPath ) )
		{
			yield return null;
		}

		callback();
	}

	private void compRegisterImage(string errorStr)
	{
	}

	private IEnumerator _getLatestScreenShotAsTexture()
	{
		yield return new WaitForEndOfFrame();

		// Uses latestScreenshotPath, which _TakeScreenShot sets only after writing the file; the
		// previous preview texture is destroyed before the new one is assigned.
		WWW www = new WWW( "file://"+ this.latestScreenshotPath.Replace( "\\", "/" ) );
		yield return www;

		Destroy(this.previewTex);
		this.previewTex = www.texture;
		this.tgtObj.renderer.material.mainTexture = this.previewTex;
		www.Dispose();
	}


	public void deleteTmpScreenshot()
	{
	}
}
