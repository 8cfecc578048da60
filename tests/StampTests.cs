// Job 11: the relay live in the Stamp scene, after the relay download.
using smartar;
using UnityEngine;
using Xunit;

public class StampTests
{
	// Two packages opened: the relay download of 1_2 leads to the Stamp scene; its first-visit help closed.
	static void OpenStamp()
	{
		// The first launch only creates a data folder for the two packages to be saved in. The
		// second launch reads them and runs the 1_2 relay download.
		string data = Content.Downloaded();
		Launch.Scene("DownLoad2", data);
		SaveManager.openPackage(SaveManager.enumInst.Maker_1);
		SaveManager.openPackage(SaveManager.enumInst.Maker_2);
		Launch.Scene("DownLoad2", data);
		Launch.UntilScene("Stamp", 10);
		// Help appears once the first-visit key is stored, and it opens on Help_img_40.
		Launch.Until(() => Launch.Logged("prefs: key_Stamp = 1"), 5);
		Player.Run(1);
		Assert.Equal("Help_img_40", Launch.Find<UIGrid>("Grid").GetChild(0).GetComponentInChildren<UISprite>().spriteName);
		Launch.CloseHelp();
	}

	/// <summary>
	/// Waits until the popup is shown and its animation has finished, so its buttons are settled
	/// before a tap.
	/// </summary>
	static void UntilPopup() { Launch.Until(() => Launch.Shown("Popup") && !GameObject.Find("Popup").animation.isPlaying, 60); }

	[Fact]
	public void TheRelayChangesModelsAtTheirTimesThenOffersEncoreOrEnd()
	{
		OpenStamp();
		// Marker 3 starts the relay on the AR_Scene2 stage, with model_1 dancing and applause
		// playing.
		StandInCamera.Show(Layouts.MarkerFile(3));
		Launch.Until(() => Launch.Shown("model_1"), 30);
		Assert.Equal("AR_Scene2", GameObject.Find("L_Stage").transform.parent.name);
		Assert.True(GameObject.Find("model_1").animation.isPlaying);
		Assert.True(Launch.Logged("sound: se_Applause"));

		MMT.MobileMovieTexture movie = Object.FindObjectOfType<MMT.MobileMovieTexture>();
		ParticleSystem particle = Object.FindObjectOfType<ParticleSystem>();
		Launch.Until(() => Launch.Shown("model_2"), 30);
		// model_2 takes over at about 25.2 seconds into the movie. At that moment the particle
		// system is about 1 second in and model_2's dance about 8.1 seconds in.
		Assert.InRange(movie.playPosition, 25.2, 25.25);
		Assert.InRange(particle.time, 0.95f, 1.05f);
		Assert.False(Launch.Shown("model_1"));
		Assert.InRange(GameObject.Find("model_2").animation["anim_dance"].time, 8.08f, 8.15f);

		UntilPopup();
		// When the relay ends, the models and the shadow are hidden and the encore popup appears.
		Assert.False(Launch.Shown("model_2") || Launch.Shown("shadow"));
		Assert.True(Launch.Shown("tex_03") && Launch.Shown("txt_encore"));
		Player.LogLines.Clear();
		// Yes restarts the relay from model_1 with a different applause sound.
		Launch.Tap("Button_Yes");
		Launch.Until(() => Launch.Shown("model_1"), 30);
		Assert.True(Launch.Logged("sound: se_SoupApplause"));
		Launch.Until(() => Launch.Shown("Button_End") && !Object.FindObjectOfType<ArLiveMenuManager>().IsExec, 5);
		// Ending early brings the popup back before 25 seconds of movie, ahead of model_2's turn.
		// No then returns to the title.
		Launch.Tap("Button_End");
		UntilPopup();
		Assert.True(movie.playPosition < 25);
		Launch.Until(() => !Launch.Shown("model_1"), 3);
		Launch.Tap("Button_No");
		Launch.UntilScene("Title_Menu", 2);
	}

	[Fact]
	public void BackInTheStampMenuGoesToRecord()
	{
		OpenStamp();
		// Back becomes enabled only some time after help closes, so the test waits for it.
		Launch.Until(() => Launch.Find<UIButton>("Button_Back").isEnabled, 3);
		Launch.Tap("Button_Back");
		Launch.UntilScene("Record", 3);
	}
}
