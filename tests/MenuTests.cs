// Jobs 2, 3, 4, 5, 9, 12, 14 and 15: the menu scenes, driven through the example's layouts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Reads the enabled state of a button's UIButton. If no object has that name, GameObject.Find
	/// gives null and the lookup throws.
	/// </summary>
	static bool Enabled(string button) { return Launch.Find<UIButton>(button).isEnabled; }

	/// <summary>
	/// The notice's sound shows that it appeared. On the second launch with the same data, the
	/// scene must pass to Title_Menu within 0.1 seconds without that sound.
	/// </summary>
	[Fact]
	public void FirstBootShowsTheNoticeOnceAndNextGoesToTheTitle()
	{
		string data = Launch.Scene("First_start");
		Player.Run(1);
		Assert.True(Launch.Logged("sound: se_MsgWindow"));
		Launch.Tap("Button_Next");
		Launch.UntilScene("Title_Menu", 3);

		Launch.Scene("First_start", data);
		Launch.UntilScene("Title_Menu", 0.1f);
		Assert.False(Launch.Logged("sound: se_MsgWindow"));
	}

	[Fact]
	public void TitleOpensItsHelpOnTheFirstVisitAndEachButtonLeadsToItsScene()
	{
		string data = Launch.Scene("Title_Menu");
		Player.Run(1);
		Assert.True(Launch.Logged("sound: bgm_title"));
		// On a first visit, help covers the title and Button_Record stays disabled until help is
		// closed.
		Assert.True(Launch.Shown("HelpView"));
		Assert.False(Enabled("Button_Record"));
		Launch.CloseHelp();
		Assert.True(Enabled("Button_Record"));

		// Reopening help from its button must not leave Title_Menu.
		Launch.Tap("Button_Help");
		Launch.Until(() => Launch.Shown("HelpView"), 2);
		Assert.Equal("Title_Menu", Player.SceneName);

		// Each button gets its own relaunch on the same data, so these are not first visits. A tap
		// plays se_OK and disables the button. Loading then shows before the target scene.
		foreach (var (button, scene) in new[] { ("Button_ArLive", "AR"), ("Button_MiniDoll", "MiniDoll"), ("Button_Record", "Record"), ("Button_Site", "Credit") })
		{
			Launch.Scene("Title_Menu", data);
			Player.Run(1);
			Launch.Tap(button);
			Assert.True(Launch.Logged("sound: se_OK"));
			Assert.False(Enabled(button));
			Launch.Until(() => Launch.Shown("Loading"), 3);
			Launch.UntilScene(scene, 1);
		}
	}

	[Fact]
	public void HelpBuildsEveryPageSetAndScrollsWithinItsPages()
	{
		Launch.Scene("Title_Menu");
		Player.Run(1);
		TitleScene title = Object.FindObjectOfType<TitleScene>();
		UIGrid grid = Launch.Find<UIGrid>("Grid");
		// Each help type maps to the sprite numbers of its pages in order. For example, MiniDoll
		// has five pages, Help_img_20 to Help_img_24.
		var sets = new Dictionary<HelpPageManager.enmType, string>
		{
			[HelpPageManager.enmType.AR] = "10 11 12 13",
			[HelpPageManager.enmType.MiniDoll] = "20 21 22 23 24",
			[HelpPageManager.enmType.Record] = "30",
			[HelpPageManager.enmType.Title] = "00",
			[HelpPageManager.enmType.Stamp] = "40 41 42",
		};
		foreach (var set in sets)
		{
			// showHelp rebuilds the grid for each type in turn. After a second the view must be at
			// full scale and every page sprite fully opaque.
			title.showHelp(set.Key);
			Player.Run(1);
			Assert.Equal(1f, GameObject.Find("HelpView").transform.localScale.x);
			var pages = Enumerable.Range(0, grid.transform.childCount).Select(i => grid.transform.GetChild(i).GetComponentInChildren<UISprite>());
			Assert.Equal(set.Value.Split(' ').Select(n => "Help_img_" + n), pages.Select(s => s.spriteName));
			Assert.All(pages, s => Assert.Equal(1f, s.alpha));
		}

		// Scrolling is checked on the last set built, Stamp, which has three pages. On page one
		// the left cursor is hidden and OK is disabled.
		UICenterOnChild center = Launch.Find<UICenterOnChild>("Grid");
		Assert.Equal(grid.GetChild(0).gameObject, center.centeredObject);
		Assert.False(Launch.Shown("Button_Cursor_L"));
		Assert.True(Enabled("Button_Cursor_R"));
		Assert.False(Enabled("Button_Ok"));
		Launch.Tap("Button_Cursor_R");
		Player.Run(1);
		Assert.Equal(grid.GetChild(1).gameObject, center.centeredObject);
		// The three-icon page indicator follows the centred page, so its icon sprites change after
		// one step.
		Assert.Equal("Help_page_01", GameObject.Find("PageIcon_3").transform.Find("icon_2").GetComponent<UISprite>().spriteName);
		Assert.Equal("Help_page_02", GameObject.Find("PageIcon_3").transform.Find("icon_1").GetComponent<UISprite>().spriteName);
		Assert.True(Enabled("Button_Cursor_L"));
		Launch.Tap("Button_Cursor_R");
		Player.Run(1);
		// On the last page the scroll view sits two steps left, at -1280 to one decimal place, so
		// each step is 640. The right cursor is then disabled and refuses a tap, while OK becomes
		// enabled.
		Assert.Equal(-1280f, GameObject.Find("ScrollView").transform.localPosition.x, 1);
		Assert.False(Enabled("Button_Cursor_R"));
		Assert.True(Enabled("Button_Ok"));
		Assert.False(Program.Tap("Button_Cursor_R"));
		Launch.Tap("Button_Cursor_L");
		Player.Run(1);
		Assert.Equal(grid.GetChild(1).gameObject, center.centeredObject);

		// The test waits one frame after help disappears before checking that the title buttons
		// work again.
		Launch.Tap("Button_HelpBack");
		Launch.Until(() => !Launch.Shown("HelpView"), 2);
		Player.Frame();
		Assert.True(Enabled("Button_ArLive"));
	}

	[Fact]
	public void CreditOpensTheOfficialSiteFromItsPopupAndGoesBack()
	{
		Launch.Scene("Credit");
		Player.Run(1);
		// Yes belongs to the popup and cannot be tapped before Site opens it. While the popup is
		// up, Back is disabled.
		Assert.False(Program.Tap("Button_Yes"));
		Launch.Tap("Button_Site");
		Player.Run(1);
		Assert.False(Enabled("Button_Back"));
		Launch.Tap("Button_No");
		Player.Run(1);
		// No closes the popup without opening the site. Yes logs the open-url line at once, before
		// any frame runs.
		Assert.False(Launch.Logged("open url: http://www.label.example/artist/"));
		Launch.Tap("Button_Site");
		Player.Run(1);
		Launch.Tap("Button_Yes");
		Assert.True(Launch.Logged("open url: http://www.label.example/artist/"));
		Player.Run(1);
		Launch.Tap("Button_Back");
		Launch.UntilScene("Title_Menu", 2);
	}

	[Fact]
	public void RecordShowsOpenedPackagesAndPlaysOnlyWithTwoOrMore()
	{
		string data = Launch.Scene("Record");
		Player.Run(1);
		Launch.CloseHelp();
		Assert.False(Program.Tap("Button_Play"));
		// Packages are opened on the save and the scene is relaunched on the same folder so that
		// it reads them. With Maker_1 and Maker_3 open, icons 1 and 3 show, and Play stays at half
		// alpha and refuses taps.
		SaveManager.openPackage(SaveManager.enumInst.Maker_1);
		SaveManager.openPackage(SaveManager.enumInst.Maker_3);

		Launch.Scene("Record", data);
		Player.Run(1);
		string[] icons = Enumerable.Range(1, 7).Select(i => GameObject.Find("record_icon_" + i).GetComponent<UISprite>().spriteName).ToArray();
		Assert.Equal(new[] { "Record_icon_1", "Record_icon_off", "Record_icon_3", "Record_icon_off", "Record_icon_off", "Record_icon_off", "Record_icon_off" }, icons);
		Assert.Equal(0.5f, GameObject.Find("Button_Play").transform.Find("label").GetComponent<UISprite>().alpha);
		Assert.False(Program.Tap("Button_Play"));

		// With Maker_1 to Maker_3 all open, Play leads to the relay download scene.
		SaveManager.openPackage(SaveManager.enumInst.Maker_2);
		Launch.Scene("Record", data);
		Player.Run(1);
		Launch.Tap("Button_Play");
		Launch.UntilScene("DownLoad2", 3);
	}

	[Fact]
	public void RecordBackGoesToTheTitleAndHelpOpensItsPage()
	{
		string data = Launch.Scene("Record");
		Player.Run(1);
		// The first visit to Record opens a help of a single page, Help_img_30, before the help
		// button is tried.
		Assert.Equal("Help_img_30", Launch.Find<UIGrid>("Grid").GetChild(0).GetComponentInChildren<UISprite>().spriteName);
		Launch.CloseHelp();
		Launch.Tap("Button_Help");
		Launch.Until(() => Launch.Shown("HelpView"), 2);
		Launch.CloseHelp();
		Launch.Tap("Button_Back");
		Launch.UntilScene("Title_Menu", 3);
	}

	[Fact]
	public void ErrorScreensPlayTheirInAnimationThenWait()
	{
		// Each error scene's animation runs on its first frame and ends within two seconds, after
		// which the scene stays where it is.
		foreach (string scene in new[] { "DownLoadError", "FileSaveError" })
		{
			Launch.Scene(scene);
			Player.Frame();
			Assert.True(GameObject.Find(scene).animation.isPlaying);
			Player.Run(2);
			Assert.False(GameObject.Find(scene).animation.isPlaying);
			Assert.Equal(scene, Player.SceneName);
		}
	}

	[Fact]
	public void SceneChangesCountVisitsAndTheBestRecordIsSavedAndRead()
	{
		string data = Launch.Scene("Credit");
		// Changing to Title, then Credit, then DownLoad2 counts one visit each for Title and
		// Credit. Launching into Credit is not counted as a change.
		SceneManager.changeScene(SceneManager.enumScene.TITLE);
		Player.Frame();
		SceneManager.changeScene(SceneManager.enumScene.CREDIT);
		Player.Frame();
		SceneManager.changeScene(SceneManager.enumScene.DOWNLOAD2);
		Player.Frame();
		Assert.Equal(1, SaveManager.GetSceneCount(SaveManager.SceneCountID.Title));
		Assert.Equal(1, SaveManager.GetSceneCount(SaveManager.SceneCountID.Credit));

		Assert.False(SaveManager.hazBestRecord());
		// Nine saved values survive a relaunch as the best record, with their sum as the total,
		// 1+2+...+9 = 45. The Title visit count persists as well.
		SaveManager.setBestRecord(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
		Launch.Scene("Credit", data);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, SaveManager.getBestRecord());
		Assert.Equal(45, SaveManager.getBestRecordTotal());
		Assert.Equal(1, SaveManager.GetSceneCount(SaveManager.SceneCountID.Title));
	}

	[Fact]
	public void MiniDollShowsItsGuideAndHelpThenGoesBackOrResets()
	{
		Launch.Scene("MiniDoll");
		Player.Run(1);
		// On a first visit MiniDoll shows its guide sprite and a five-page help ending at
		// Help_img_24.
		Assert.Equal("AR_textA_02", GameObject.Find("AR_textA").GetComponent<UISprite>().spriteName);
		Assert.Equal(5, Launch.Find<UIGrid>("Grid").GetChildList().size);
		Assert.Equal("Help_img_24", Launch.Find<UIGrid>("Grid").GetChild(4).GetComponentInChildren<UISprite>().spriteName);
		Launch.CloseHelp();
		Assert.True(Enabled("Button_Reset"));
		Launch.Tap("Button_Reset");
		// Reset reloads MiniDoll, so the scene line is logged a second time. After the reload,
		// help does not open.
		Launch.Until(() => Player.LogLines.Count(l => l == "scene: MiniDoll") == 2, 2);
		Player.Run(1);
		Assert.False(Launch.Shown("HelpView"));
		Launch.Tap("Button_Back");
		Launch.UntilScene("Title_Menu", 2);
	}
}
