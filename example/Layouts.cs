// The scenes' layouts: the objects, fields, named children, clips and wiring that the game's scripts
// look up, with blank placeholder art. Each scene name is registered with the player.
using System.Collections.Generic;
using UnityEngine;

public static partial class Layouts
{
	public static void Register()
	{
		// Each entry pairs a scene name with a builder that runs when that scene loads. The
		// lambdas build a screen and then add the sound manager, just as the named builders do at
		// their ends.
		Player.RegisterScene("DownLoad", () => { O("DownLoadScene").AddComponent<DownLoadScene>(); SoundManager(); });
		Player.RegisterScene("DownLoad2", () => { O("DownLoadScene2").AddComponent<DownLoadScene2>(); SoundManager(); });
		Player.RegisterScene("First_start", FirstStart);
		Player.RegisterScene("Title_Menu", Title);
		Player.RegisterScene("Credit", Credit);
		Player.RegisterScene("Record", Record);
		Player.RegisterScene("MiniDoll", MiniDoll);
		Player.RegisterScene("DownLoadError", () => { ErrorScreen<DownLoadError>("DownLoadError"); SoundManager(); });
		Player.RegisterScene("FileSaveError", () => { ErrorScreen<FileSaveError>("FileSaveError"); SoundManager(); });
		RegisterLive();
	}

	// ---- building blocks ----

	static GameObject O(string name, GameObject parent = null, bool active = true)
	{
		// The object is parented before SetActive runs. As a result, active=false hides this
		// object and its whole subtree, but not the parent.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each clip is 0.5 s long and is added under its own name. This lets scripts look it up with
	/// animation["name"] or play it by that name.
	/// </summary>
	static Animation Anim(GameObject go, params string[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string c in clips) a.AddClip(new AnimationClip(c, 0.5f), c);
		return a;
	}

	/// <summary>
	/// The object is named after the argument name, while the sprite shows spriteName. Lookups by
	/// object name therefore use the first of the two.
	/// </summary>
	static UISprite Sprite(GameObject parent, string name, string spriteName, bool active = true)
	{
		UISprite s = O(name, parent, active).AddComponent<UISprite>();
		s.spriteName = spriteName;
		return s;
	}

	/// <summary>
	/// The object and its sprite both take the button's name. The click delegate calls method on
	/// target by name, so a renamed Push… method leaves the button silent. With enabled false, the
	/// delegate stays attached, but UIButton.OnClick ignores taps until isEnabled is set again.
	/// </summary>
	static GameObject Button(GameObject parent, string name, MonoBehaviour target, string method, bool enabled = true)
	{
		GameObject go = O(name, parent);
		UIButton b = go.AddComponent<UIButton>();
		b.onClick.Add(new EventDelegate(target, method));
		b.isEnabled = enabled;
		go.AddComponent<UISprite>().spriteName = name;
		return go;
	}

	/// <summary>
	/// The object has no parent and goes through Player.MakePrefab. The caller keeps only the
	/// component, and reaches the object through its gameObject.
	/// </summary>
	static T Prefab<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		T c = go.AddComponent<T>();
		Player.MakePrefab(go);
		return c;
	}

	/// <summary>
	/// Clip names count from 1. For example, Clips("inst_", 7, 30f) gives inst_1 … inst_7, each 30
	/// s long.
	/// </summary>
	static AudioClip[] Clips(string prefix, int count, float length)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(prefix + (i + 1), length);
		return clips;
	}

	// The sound manager that every scene holds; the first one is kept across scene loads.
	static soundManager SoundManager()
	{
		soundManager sm = O("soundManager").AddComponent<soundManager>();
		sm.sound = SoundPrefab();
		sm.bgm = new[] { new AudioClip("bgm_title", 60f), new AudioClip("bgm_live", 60f) };
		// Enum.GetNames orders the names by their values. So se[i] is the clip named "se_" plus
		// the i-th member in value order, and indexing by an enmSE value only matches when the
		// values run 0, 1, 2 and so on.
		string[] se = System.Enum.GetNames(typeof(soundManager.enmSE));
		sm.se = new AudioClip[se.Length];
		for (int i = 0; i < se.Length; i++) sm.se[i] = new AudioClip("se_" + se[i], 1f);
		sm.instrument = Clips("inst_", 7, 30f);
		sm.instrument_Full = new AudioClip("inst_full", 60f);
		return sm;
	}

	static GameObject SoundPrefab()
	{
		GameObject go = new GameObject("sound");
		go.tag = "sound";
		go.AddComponent<AudioSource>();
		go.AddComponent<soundEntityScript>();
		Player.MakePrefab(go);
		return go;
	}

	static void ErrorScreen<T>(string name) where T : MonoBehaviour
	{
		GameObject go = O(name);
		go.AddComponent<T>();
		// Anim adds the "in" clip, and this line makes it the Animation's default clip. The error
		// screen's script can then play it without naming it.
		Anim(go, "in").clip = go.animation["in"].clip;
	}

	// ---- help view: scroll view, grid, page and atlas prefabs, cursors, OK, page icons ----

	static GameObject HelpView(GameObject parent, bool active)
	{
		GameObject view = O("HelpView", parent, active);
		HelpPageManager help = view.AddComponent<HelpPageManager>();
		help.m_Bg = Sprite(view, "Bg", "Help_bg").gameObject;
		GameObject scroll = O("ScrollView", view);
		scroll.AddComponent<UIPanel>();
		scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<SpringPanel>().enabled = false;
		help.m_ScrollViewController = scroll.AddComponent<ScrollViewController>();
		GameObject grid = O("Grid", scroll);
		// Pages are spaced 640 units apart. The centering component on the same grid snaps the
		// scroll to one page.
		grid.AddComponent<UIGrid>().cellWidth = 640f;
		UICenterOnChild center = grid.AddComponent<UICenterOnChild>();

		// The page is built at the root and made a prefab. It serves as m_Panel, the template for
		// pages, and one instance is placed under the grid so the view starts with a page.
		GameObject page = new GameObject("page");
		Sprite(page, "img", "Help_img_00");
		Player.MakePrefab(page);
		help.m_Panel = page;
		((GameObject)Object.Instantiate(page)).transform.parent = grid.transform;
		// The indexes run 0 Title, 1 AR, 2 MiniDoll, 3 Record, 4 Stamp. This follows the atlases
		// array, so both must stay in the same order.
		help.m_HelpAtlas = new GameObject[5];
		string[] atlases = { "Title", "AR", "MiniDoll", "Record", "Stamp" };
		for (int i = 0; i < 5; i++) help.m_HelpAtlas[i] = Prefab<UIAtlas>("HelpAtlas_" + atlases[i]).gameObject;

		GameObject buttons = O("HelpButtons", view);
		// The buttons' manager gets the same UICenterOnChild that sits on the grid.
		buttons.AddComponent<HelpButtonManager>().uiCenter = center;
		Anim(Button(buttons, "Button_Cursor_L", help, "leftButton"), "Help_Button_Cursor_L_in", "Help_Button_Cursor_L_out");
		Anim(Button(buttons, "Button_Cursor_R", help, "rightButton"), "Help_Button_Cursor_R_in", "Help_Button_Cursor_R_out");
		Anim(Button(buttons, "Button_Ok", help, "okButton"), "Help_Button_Ok_in", "Help_Button_Ok_out");
		Button(view, "Button_HelpBack", help, "backButton");

		// Only indexes 2 to 5 are filled, and 0 and 1 stay null. Index n holds a hidden set of n
		// icons. For example, m_PageIcons[3] holds icon_1 to icon_3.
		help.m_PageIcons = new GameObject[6];
		for (int n = 2; n <= 5; n++)
		{
			GameObject set = O("PageIcon_" + n, view, false);
			for (int i = 0; i < n; i++) Sprite(set, "icon_" + (i + 1), "Help_page_02").gameObject.AddComponent<ScrollPageIcon>();
			help.m_PageIcons[n] = set;
		}
		return view;
	}

	// ---- menu scenes ----

	static void FirstStart()
	{
		GameObject go = O("FirstScene");
		FirstScene first = go.AddComponent<FirstScene>();
		Anim(go, "in", "out");
		Button(go, "Button_Next", first, "PushNext");
		SoundManager();
	}

	static void Title()
	{
		GameObject go = O("TitleScene");
		TitleScene title = go.AddComponent<TitleScene>();
		Anim(go, "in", "title_in", "title_out");
		O("new", go);
		// The order of this array is the order in which TitleScene sees its buttons in m_Buttons.
		title.m_Buttons = new[]
		{
			Button(go, "Button_ArLive", title, "PushArLive"),
			Button(go, "Button_MiniDoll", title, "PushMiniatureDoll"),
			Button(go, "Button_Site", title, "PushOfficialSite"),
			Button(go, "Button_Record", title, "PushRecord"),
			Button(go, "Button_Help", title, "PushHelp"),
		};
		// The help view starts hidden, here and in Record. ArUi builds it shown.
		title.m_HelpView = HelpView(go, false);
		title.m_Loading = O("Loading", go, false);
		SoundManager();
	}

	static void Credit()
	{
		GameObject go = O("CreditScene");
		CreditScene credit = go.AddComponent<CreditScene>();
		Anim(go, "in", "out");
		credit.m_MainButtons = new[] { Button(go, "Button_Site", credit, "PushSite"), Button(go, "Button_Back", credit, "PushBack") };
		credit.m_Popup = O("Popup", go);
		Anim(credit.m_Popup, "Popup_in", "Popup_out");
		// Both popup buttons start disabled. Taps on Button_Yes or Button_No do nothing until the
		// scene enables them.
		credit.m_PopupButtons = new[] { Button(credit.m_Popup, "Button_Yes", credit, "PushPopupYes", false), Button(credit.m_Popup, "Button_No", credit, "PushPopupNo", false) };
		SoundManager();
	}

	static void Record()
	{
		GameObject go = O("Record");
		Record record = go.AddComponent<Record>();
		Anim(go, "in", "out");
		// Besides the plain button parts, the play button gets NGUI's scale, color and offset
		// effect components, plus a label sprite child.
		GameObject play = Button(go, "Button_Play", record, "PushPlay");
		play.AddComponent<UIButtonScale>();
		play.AddComponent<UIButtonColor>();
		play.AddComponent<UIButtonColor>();
		play.AddComponent<UIButtonOffset>();
		Sprite(play, "label", "Record_txt_play");
		record.m_Buttons = new[] { play, Button(go, "Button_Back", record, "PushBack"), Button(go, "Button_Help", record, "PushHelp") };
		// The same play object is also the first entry of m_Buttons.
		record.m_PushPlay = play;
		record.m_RecordIcons = O("RecordIcons", go);
		// There are seven icons, record_icon_1 to record_icon_7, and all start with the "off"
		// sprite.
		for (int i = 1; i <= 7; i++) Sprite(record.m_RecordIcons, "record_icon_" + i, "Record_icon_off");
		record.m_HelpView = HelpView(go, false);
		record.m_Loading = O("Loading", go, false);
		SoundManager();
	}

	static void MiniDoll()
	{
		// The MiniDoll scene is just the AR menus of type MiniDoll. It has no camera or stage
		// objects.
		ArUi(ArMenuTop.enmSceneType.MiniDoll);
		SoundManager();
	}

	// The AR menus: ArMenuTop with the top menu, the live menu, the end popup, the loading view and the help view.
	static ArMenuTop ArUi(ArMenuTop.enmSceneType type)
	{
		GameObject ui = O("AR_UI");
		ArMenuTop top = ui.AddComponent<ArMenuTop>();
		top.m_SceneType = type;

		GameObject menu = O("ArMenu", ui);
		// The chained assignment stores the one ArMenuManager both in top and in arMenu.
		ArMenuManager arMenu = top.m_ArMenuManager = menu.AddComponent<ArMenuManager>();
		Anim(menu, "in", "out", "in_fade", "out_fade");
		arMenu.m_Buttons = new[] { Button(menu, "Button_Back", arMenu, "PushBack"), Button(menu, "Button_Help", arMenu, "PushHelp"), Button(menu, "Button_Reset", arMenu, "PushReset") };
		arMenu.m_InfoStrings = new[] { O("info_search", menu), O("info_found", menu) };
		Sprite(menu, "AR_textA", "AR_textA_01");
		// Only the Stamp type makes "in" the menu's default clip.
		if (type == ArMenuTop.enmSceneType.Stamp) menu.animation.clip = menu.animation["in"].clip;

		GameObject live = O("ArLiveMenu", ui);
		// One ArLiveMenuManager is reachable from top, from arMenu and from liveMenu. The next
		// line links it back to arMenu.
		ArLiveMenuManager liveMenu = top.m_ArLiveMenuManager = arMenu.m_ArLiveMenuManager = live.AddComponent<ArLiveMenuManager>();
		liveMenu.m_ArMenuManager = arMenu;
		Anim(live, "in_fade", "out_fade");
		live.AddComponent<UIWidget>();
		// The UI camera hangs under AR_UI, not under the live menu, and the live menu keeps it as
		// m_Camera.
		GameObject cam = O("UICamera", ui);
		liveMenu.m_Camera = cam.AddComponent<Camera>();
		// These three arrays are read in parallel by index and must keep the same length. For
		// example, i = 2 gives Button_Photo calling PushPhoto, with the clips
		// AR_LD_Button_Photo_in and AR_LD_Button_Photo_out.
		string[] names = { "Button_Skip", "Button_Camera", "Button_Photo", "Button_PhotoBack", "Button_Sign", "Button_End" };
		string[] methods = { "PushSkip", "PushPhotoStart", "PushPhoto", "PushPhotoEnd", "PushSign", "PushEnd" };
		string[] clips = { "skip", "camera", "Photo", "back", "sign", "end" };
		liveMenu.m_Buttons = new GameObject[names.Length];
		// Every button also gets AR_LD_Button_skip_out as a third clip, whatever its own name.
		for (int i = 0; i < names.Length; i++)
			Anim(liveMenu.m_Buttons[i] = Button(live, names[i], liveMenu, methods[i]), "AR_LD_Button_" + clips[i] + "_in", "AR_LD_Button_" + clips[i] + "_out", "AR_LD_Button_skip_out");
		// m_Buttons[4] is Button_Sign, as the fifth entry of names. Its sign icons, one for on and
		// one for off, sit under it.
		GameObject background = O("Background", liveMenu.m_Buttons[4]);
		Sprite(background, "icon_ON", "AR_LD_icon_sign_on");
		Sprite(background, "icon_OFF", "AR_LD_icon_sign_off");
		liveMenu.m_SongName = Sprite(live, "SongName", "AR_LD_songname").gameObject;
		Anim(liveMenu.m_SongName, "AR_LD_songname_out");
		liveMenu.m_PopupPhoto = O("PopupPhoto", live);
		Anim(liveMenu.m_PopupPhoto, "Popup_photo_in", "Popup_photo_out");
		Button(liveMenu.m_PopupPhoto, "Button_ShareYes", liveMenu, "PushShareYes");
		Button(liveMenu.m_PopupPhoto, "Button_ShareNo", liveMenu, "PushShareNo");
		liveMenu.m_Logo = Sprite(live, "Logo", "AR_LD_logo").gameObject;
		liveMenu.m_SignList = new List<GameObject>();
		// There are eight signs, sign_1 to sign_8. They are kept in m_SignList in that order.
		for (int i = 1; i <= 8; i++)
		{
			UISprite sign = Sprite(live, "sign_" + i, "AR_LD_sign_" + i);
			Anim(sign.gameObject, "AR_LD_sign_in", "AR_LD_sign_out");
			liveMenu.m_SignList.Add(sign.gameObject);
		}

		top.m_Popup = O("Popup", ui);
		Anim(top.m_Popup, "Popup_in", "Popup_out");
		top.m_PopupMessage = O("Message", top.m_Popup);
		// These are three message sprites, tex_01 to tex_03.
		for (int i = 1; i <= 3; i++) Sprite(top.m_PopupMessage, "tex_0" + i, "AR_popup_tex_0" + i);
		top.m_PopupButtonYes = Button(top.m_Popup, "Button_Yes", top, "PushYes");
		Sprite(top.m_PopupButtonYes, "txt_encore", "AR_popup_txt_encore");
		Sprite(top.m_PopupButtonYes, "txt_yes", "AR_popup_txt_yes");
		top.m_PopupButtonNo = Button(top.m_Popup, "Button_No", top, "PushNo");
		Sprite(top.m_PopupButtonNo, "txt_end", "AR_popup_txt_end");
		Sprite(top.m_PopupButtonNo, "txt_no", "AR_popup_txt_no");
		top.m_Loading = O("Loading", ui, false);
		// Unlike Title and Record, here the help view is built active. ArMenuTop keeps no field
		// for it.
		HelpView(ui, true);
		return top;
	}
}
