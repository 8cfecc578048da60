// Job 7: photo and share during the AR live.
using System.IO;
using smartar;
using UnityEngine;
using Xunit;

public class PhotoTests
{
	/// <summary>
	/// The live menu is looked up on every use because it may not exist yet, and PhotoMode is false
	/// until it does.
	/// </summary>
	static ArLiveMenuManager Menu { get { return Object.FindObjectOfType<ArLiveMenuManager>(); } }
	static bool PhotoMode { get { return Menu != null && Menu.PhotoMode; } }

	[Fact]
	public void APhotoIsSavedPutInTheGalleryPreviewedAndSharedOrCancelled()
	{
		ArLiveTests.OpenAr();
		// Showing marker 8 to the camera starts the live. The camera button is tapped only once
		// the menu is no longer busy.
		StandInCamera.Show(Layouts.MarkerFile(8));
		Launch.Until(() => Launch.Shown("Button_Camera") && !Menu.IsExec, 60);
		Launch.Tap("Button_Camera");
		Launch.Until(() => PhotoMode, 5);
		Launch.Tap("Button_Sign");
		Assert.True(Launch.Logged("sound: se_Sign"));
		Assert.True(Launch.Find<UISprite>("icon_ON").enabled && !Launch.Find<UISprite>("icon_OFF").enabled);
		Player.Run(1);

		MMT.MobileMovieTexture movie = Object.FindObjectOfType<MMT.MobileMovieTexture>();
		Launch.Tap("Button_Photo");
		Launch.Until(() => Launch.Logged("sound: se_Shutter"), 1);
		// While the photo is taken, the movie position must stay still for half a second and the
		// audio source must stop.
		double at = movie.playPosition;
		Player.Run(0.5f);
		Assert.Equal(at, movie.playPosition);
		Assert.False(GameObject.Find("soundScript_dl").GetComponentInChildren<AudioSource>().isPlaying);
		Launch.Until(() => Launch.Shown("Button_ShareYes") && !GameObject.Find("PopupPhoto").animation.isPlaying, 5);
		// Exactly one screenshot is written. It must start with the PNG signature, be copied
		// unchanged to the player's Pictures folder, and be announced to the gallery by its name.
		string[] shots = Directory.GetFiles(Application.persistentDataPath, "screenshot_*.png");
		Assert.Single(shots);
		byte[] png = File.ReadAllBytes(shots[0]);
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
		Assert.Equal(png, File.ReadAllBytes(Path.Combine(Player.DataFolder, "Pictures", Path.GetFileName(shots[0]))));
		Assert.True(Launch.Logged("gallery: " + Path.GetFileNameWithoutExtension(shots[0])));
		Player.Run(1);
		Assert.True(GameObject.Find("Preview").transform.localScale.y > 0.9f);
		// The preview texture is 720 wide. It is kept so the test can check later that the second
		// photo destroys it.
		Texture first = GameObject.Find("Screenshot").renderer.material.mainTexture;
		Assert.Equal(720, first.width);

		// Sharing posts the tag text with the file URL, resumes the movie past the held position
		// and collapses the preview.
		Launch.Tap("Button_ShareYes");
		Player.Run(0.5f);
		Assert.True(Launch.Logged("share: #AAAR file://" + shots[0]));
		Assert.True(movie.playPosition > at);
		Assert.Equal(0f, GameObject.Find("Preview").transform.localScale.y);

		Launch.Until(() => PhotoMode, 5);
		// Clearing the log lets the second shot's sounds, and the absence of any share line, be
		// checked on their own.
		Player.LogLines.Clear();
		Launch.Tap("Button_Photo");
		Launch.Until(() => Launch.Logged("sound: se_MsgWindow") && !GameObject.Find("PopupPhoto").animation.isPlaying, 5);
		Assert.True(Launch.Logged("sound: se_Shutter"));
		Assert.False(first);
		Launch.Tap("Button_ShareNo");
		Player.Run(0.5f);
		Assert.DoesNotContain(Player.LogLines, l => l.StartsWith("share:"));
		Assert.True(movie.isPlaying && !movie.pause);
		// Pausing and then playing through the live's AR_Movie must also leave the movie texture
		// unpaused.
		AR_Movie live = Object.FindObjectOfType<ARLiveManager>().m_MovieDummy.GetComponent<AR_Movie>();
		live.pauseMovie();
		live.playMovie();
		Assert.False(movie.pause);
	}
}
