// Jobs 6, 8 and 13: the AR live on a marker, the stage touch, and the sound rules.
using System.Linq;
using smartar;
using UnityEngine;
using Xunit;

public class ArLiveTests
{
	// The AR scene after a launch that downloaded the content, its first-visit help closed.
	internal static void OpenAr()
	{
		Launch.Scene("AR", Content.Downloaded());
		Player.Run(1);
		Launch.CloseHelp();
	}

	/// <summary>
	/// Gives the index of a line in Player.LogLines, or -1 when it is absent. Because LogLines is
	/// cleared before the encore, later indices count only from that point.
	/// </summary>
	static int At(string line) { return Player.LogLines.IndexOf(line); }

	/// <summary>
	/// Waits until the popup is shown, its Yes button is enabled and its animation has finished, so
	/// a tap that follows lands on a popup that is ready for input.
	/// </summary>
	static void UntilPopup() { Launch.Until(() => Launch.Shown("Popup") && Launch.Find<UIButton>("Button_Yes").isEnabled && !GameObject.Find("Popup").animation.isPlaying, 90); }

	[Fact]
	public void AMarkerOpensItsPackageAndPlaysTheLiveThenEncoreOrEnd()
	{
		OpenAr();
		// The slot for marker 2 must still be closed here. Only recognising the marker opens it,
		// as the check after the wait shows.
		Assert.False(SaveManager.isOpen(SaveManager.enumInst.Maker_2));
		StandInCamera.Show(Layouts.MarkerFile(2));
		Launch.Until(() => Launch.Shown("doll_chara") && Launch.Shown("LightCone1"), 60);
		Assert.True(SaveManager.isOpen(SaveManager.enumInst.Maker_2));
		Assert.Equal("movie", GameObject.Find("screen1").renderer.material.name);
		UntilPopup();
		// Each entry must be logged at least once, and the entries must appear in this order.
		string[] order = { "sound: se_SoupApplause", "sound: movie2_s.mp3", "sound: se_StageFall2", "sound: se_Applause", "movie: movie2.ogv (3.00 s)",
			"sound: se_ModelChange", "movie: movie2_e.ogv (3.00 s)", "sound: se_MsgWindow" };
		// Passing l as the message names the first expected line that is missing.
		Assert.All(order, l => Assert.True(At(l) >= 0, l));
		// Sorting by log index gives back the same array only if the lines were logged in this
		// order. For example, if movie2.ogv were logged before se_Applause, OrderBy would swap
		// them and the check would fail.
		Assert.Equal(order.OrderBy(At), order);
		Assert.True(Launch.Shown("txt_encore") && !Launch.Shown("txt_yes"));
		Assert.False(Launch.Shown("doll_chara"));
		Assert.Equal("screen_dummy", GameObject.Find("screen1").renderer.material.name);

		// Clearing the log lets the next check look only at the encore run, in which the applause
		// must again come before the live movie.
		Player.LogLines.Clear();
		Launch.Tap("Button_Yes");
		Launch.Until(() => Launch.Logged("movie: movie2_e.ogv (3.00 s)"), 90);
		Assert.True(At("sound: se_SoupApplause") < At("movie: movie2.ogv (3.00 s)"));
		UntilPopup();
		Launch.Tap("Button_No");
		Launch.UntilScene("Title_Menu", 2);
	}

	[Fact]
	public void SkipCutsTheCommentsAndTheLiveAndALostMarkerBringsTheMenuBack()
	{
		OpenAr();
		StandInCamera.Show(Layouts.MarkerFile(1));
		// Six seconds after the applause, the live movie must still not have started. This proves
		// that the skip, and not the passing of time, is what cuts the comments.
		Launch.Until(() => Launch.Logged("sound: se_Applause"), 30);
		Player.Run(6);
		Assert.False(Launch.Logged("movie: movie1.ogv (30.00 s)"));
		Launch.Tap("Button_Skip");
		Launch.Until(() => Launch.Logged("movie: movie1.ogv (30.00 s)"), 3);
		Launch.Until(() => Launch.Shown("doll_chara"), 5);

		// Losing the marker must swap the live menu for the AR menu, with Back shown and Help
		// hidden. Showing the marker again brings the live menu back.
		StandInCamera.Hide(Layouts.MarkerFile(1));
		Launch.Until(() => !Launch.Shown("ArLiveMenu") && Launch.Shown("ArMenu"), 3);
		Assert.Equal("AR_textA_03", Launch.Find<UISprite>("AR_textA").spriteName);
		Assert.True(Launch.Shown("Button_Back") && !Launch.Shown("Button_Help"));
		StandInCamera.Show(Layouts.MarkerFile(1));
		Launch.Until(() => Launch.Shown("ArLiveMenu") && !Launch.Shown("ArMenu"), 3);

		// Skipping is tried only once the live menu has stopped executing. From there, the end
		// movie must be logged within one second of game time.
		Launch.Until(() => !Object.FindObjectOfType<ArLiveMenuManager>().IsExec, 3);
		float start = Time.time;
		Launch.Tap("Button_Skip");
		Launch.Until(() => Launch.Logged("movie: movie1_e.ogv (3.00 s)"), 3);
		Assert.True(Time.time - start < 1);
		UntilPopup();
	}

	[Fact]
	public void ASkipInTheFrameAMovieEndsMovesOnOneStep()
	{
		OpenAr();
		ARLiveManager live = Object.FindObjectOfType<ARLiveManager>();
		AR_Movie movie = live.m_MovieDummy.GetComponent<AR_Movie>();
		StandInCamera.Show(Layouts.MarkerFile(1));
		// These three states have a movie each. In every one of them, Skip is tapped in the frame
		// where that movie stops.
		ARLiveManager.SceneType[] states = { ARLiveManager.SceneType.LIVE_START_COMMENT, ARLiveManager.SceneType.LIVE, ARLiveManager.SceneType.LIVE_END_COMMENT };
		foreach (ARLiveManager.SceneType state in states)
		{
			Launch.Until(() => live.SceneTypeP == state && movie.isPlaying(), 60);
			Launch.Until(() => !movie.isPlaying(), 40);
			Launch.Tap("Button_Skip");
			// state + 1 is the enum's next value, so a tap in that frame must advance exactly one
			// step and not two.
			Assert.Equal(state + 1, live.SceneTypeP);
		}
		UntilPopup();
	}

	[Fact]
	public void TheEighthMarkerSkipsItsCommentsAndCutsTheLiveAt17Seconds()
	{
		OpenAr();
		StandInCamera.Show(Layouts.MarkerFile(8));
		Launch.Until(() => Launch.Shown("doll_chara"), 30);
		// The gap from applause to model change must be about eight seconds, which shows that this
		// marker's comments are skipped.
		Assert.InRange(Launch.TimeOf("sound: se_ModelChange") - Launch.TimeOf("sound: se_Applause"), 7.5f, 8.5f);
		ARLiveManager live = Object.FindObjectOfType<ARLiveManager>();
		Launch.Until(() => live.SceneTypeP == ARLiveManager.SceneType.LIVE, 5);
		float start = Time.time;
		// a skip in the frame of the cut moves on one step
		for (float elapsed = Time.deltaTime; elapsed < 17.25f; elapsed += Time.deltaTime) Player.Frame();
		Launch.Tap("Button_Skip");
		Assert.Equal(ARLiveManager.SceneType.LIVE_END, live.SceneTypeP);
		Launch.Until(() => Launch.Logged("movie: movie1_e.ogv (3.00 s)"), 30);
		Assert.InRange(Time.time - start, 17.25f, 17.5f);
		UntilPopup();
		// Showing marker 8 must not mark the slot for marker 1 as open.
		Assert.False(SaveManager.isOpen(SaveManager.enumInst.Maker_1));
	}

	[Fact]
	public void OneFingerCyclesTheStageView()
	{
		OpenAr();
		StandInCamera.Show(Layouts.MarkerFile(1));
		Launch.Until(() => Launch.Shown("doll_chara") && Launch.Shown("LightCone1"), 30);
		Player.Run(0.5f);
		Transform stage = GameObject.Find("stage2").transform;
		// Each pass touches with one finger for half a second, releases, waits another half
		// second, and then records the light cone and the stage's x scale.
		bool[] lights = new bool[4];
		float[] scales = new float[4];
		for (int i = 0; i < 4; i++)
		{
			Player.Touch(1);
			Player.Run(0.5f);
			Player.Touch(0);
			Player.Run(0.5f);
			lights[i] = Launch.Shown("LightCone1");
			scales[i] = stage.localScale.x;
		}
		// The view cycles through three stages with the light cone hidden and returns to the lit
		// view on the fourth tap. The stage scale goes 1, 0, 1, 1 over the four taps.
		Assert.Equal(new[] { false, false, false, true }, lights);
		Assert.Equal(new[] { 1f, 0f, 1f, 1f }, scales);
		// A two-finger touch must leave the view unchanged, so the light cone stays shown.
		Player.Touch(2);
		Player.Run(1);
		Assert.True(Launch.Shown("LightCone1"));
	}

	[Fact]
	public void TheArMenuGoesBackShowsItsHelpAndResets()
	{
		OpenAr();
		Launch.Tap("Button_Help");
		Launch.Until(() => Launch.Shown("HelpView"), 2);
		Assert.Equal("Help_img_13", Launch.Find<UIGrid>("Grid").GetChild(3).GetComponentInChildren<UISprite>().spriteName);
		Launch.CloseHelp();
		Launch.Tap("Button_Reset");
		// Reset reloads the scene, so "scene: AR" must appear twice: once for the first load and
		// once for the reload.
		Launch.Until(() => Player.LogLines.Count(l => l == "scene: AR") == 2, 2);
		Player.Run(1);
		Launch.Tap("Button_Back");
		Launch.UntilScene("Title_Menu", 2);
	}

	[Fact]
	public void BgmCrossFadesSoundsStopAtTheCapAndInstrumentsPauseAndGo()
	{
		Launch.Scene("Record");
		Player.Run(1);
		soundManager sm = soundManager.Instance;
		Assert.True(sm.isPlayBGM());
		sm.setBGM((int)soundManager.enmBGM.BGM_LIVE_NORMAL);
		Player.Run(0.5f);
		// The objects tagged "sound" whose entity is marked as BGM, in scene order: the old title
		// track and the new live track during the cross-fade.
		AudioSource[] bgm = GameObject.FindGameObjectsWithTag("sound").Where(o => o.GetComponent<soundEntityScript>().isBGM).Select(o => o.audio).ToArray();
		Assert.Equal(new[] { "bgm_title", "bgm_live" }, bgm.Select(a => a.clip.name));
		// Half a second into the fade, the title track is below 0.5 and the live track is above 0.
		Assert.True(bgm[0].volume < 0.5f && bgm[1].volume > 0f);
		Player.Run(1);
		// One second later the title source is gone and only the live BGM remains, at 0.5.
		Assert.Single(GameObject.FindGameObjectsWithTag("sound"));
		Assert.Equal(0.5f, bgm[1].volume, 3);

		// Of 140 requests, only 128 produce an object, which shows the cap. After two seconds all
		// of them have ended and only the BGM is left.
		int made = Enumerable.Range(0, 140).Count(i => sm.playSound(soundManager.enmSE.OK) != null);
		Assert.Equal(128, made);
		Player.Run(2);
		Assert.Single(GameObject.FindGameObjectsWithTag("sound"));

		GameObject inst = sm.performInst(0);
		Player.Frame();
		Assert.True(inst.audio.isPlaying);
		sm.pauseInst();
		Player.Run(2);
		Assert.False(inst.audio.isPlaying);
		// This uses UnityEngine.Object's bool conversion: the paused instrument must still exist.
		Assert.True(inst);
		GameObject playing = sm.performInst(0);
		Player.Run(1);
		sm.resumeInst();
		Assert.True(inst.audio.isPlaying);
		// The instrument started during the pause must have kept playing through the second that
		// followed.
		Assert.True(playing.audio.time > 0.9f);
		sm.muteSE();
		sm.ReleaseInst();
		Player.Frame();
		// After a frame, ReleaseInst has destroyed the instrument. The BGM still plays even though
		// SE is muted.
		Assert.False(inst);
		Assert.True(sm.isPlayBGM());
	}
}
