// The layouts of the live scenes (AR, Stamp) and of the Dev scene.
using UnityEngine;

public static partial class Layouts
{
	/// <summary>
	/// This sets both the number of camera targets and the number of AR_Scene objects. The Stamp
	/// scene's seven models are counted apart from it.
	/// </summary>
	const int Markers = 8;

	static void RegisterLive()
	{
		Player.RegisterScene("AR", ArLive);
		Player.RegisterScene("Stamp", Stamp);
		Player.RegisterScene("Dev", Dev);
	}

	// The marker files the camera knows, one a target: `show marker1.dic` puts the first before it.
	public static string MarkerFile(int n) { return "marker" + n + ".dic"; }

	// The main camera with the AR controller (a target per marker) and the effector.
	static GameObject ArCamera()
	{
		GameObject cam = O("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		SmartARController ar = cam.AddComponent<SmartARController>();
		ar.recognizerSettings_.targets = new SmartARController.TargetEntry[Markers];
		// Entry i gets marker(i+1).dic and the id target(i+1). For example, i = 0 gives
		// marker1.dic and target1.
		for (int i = 0; i < Markers; i++) ar.recognizerSettings_.targets[i] = new SmartARController.TargetEntry { fileName = MarkerFile(i + 1), id = "target" + (i + 1) };
		cam.AddComponent<SmartAREffector>();
		return cam;
	}

	static GameObject Scenes(int count)
	{
		GameObject scenes = O("AR_Scenes");
		// AR_Scene0 gets target1. This uses the same "target" + (i + 1) rule as ArCamera, so scene
		// i follows camera target i.
		for (int i = 0; i < count; i++) O("AR_Scene" + i, scenes).AddComponent<TargetEffector>().targetID = "target" + (i + 1);
		return scenes;
	}

	static Renderer Render(GameObject parent, string name, string material)
	{
		Renderer r = O(name, parent).AddComponent<MeshRenderer>();
		r.sharedMaterial = new Material(material);
		return r;
	}

	// L_Stage: stage2 (StageCtrl, its clips, background and two screens) and the LightManager with
	// its lights, cones, projectors and fader.
	static GameObject Stage<T>(GameObject parent) where T : LightManager
	{
		GameObject stage = O("L_Stage", parent);
		GameObject stage2 = O("stage2", stage);
		Animation anim = stage2.AddComponent<Animation>();
		// The stage clips have these lengths: screen 2 s, others 1.5 s, all 3 s and anim_stage 10
		// s.
		anim.AddClip(new AnimationClip("screen", 2f), "screen");
		anim.AddClip(new AnimationClip("others", 1.5f), "others");
		anim.AddClip(new AnimationClip("all", 3f), "all");
		anim.AddClip(new AnimationClip("anim_stage", 10f), "anim_stage");
		stage2.AddComponent<StageCtrl>();
		GameObject main = O("stage", stage2);
		Render(main, "BackGround", "stage_bg");
		GameObject screen = O("screen", main);
		Render(screen, "screen1", "screen_dummy");
		Render(screen, "screen 1", "screen_dummy");

		GameObject lights = O("LightManager", stage);
		T manager = lights.AddComponent<T>();
		O("Directional light", lights);
		// LightObjects is created under LightManager, and AllLight under LightObjects. The manager
		// holds the inner one.
		GameObject all = O("AllLight", O("LightObjects", lights));
		manager.AllLightObject = all;
		manager.m_LightConeList = new[] { "LightCone1", "LightCone2", "LightCone3" };
		// Each cone object is named after its entry in m_LightConeList and carries a LightMark.
		// The list and the objects must therefore agree.
		foreach (string cone in manager.m_LightConeList) O(cone, all).AddComponent<LightMark>();
		for (int i = 1; i <= 2; i++)
		{
			// Two projectors each turn 360° about Y. The turn takes 4 s and loops.
			TweenRotation turn = O("Projector" + i, all).AddComponent<TweenRotation>();
			turn.style = UITweener.Style.Loop;
			turn.to = new Vector3(0, 360, 0);
			turn.duration = 4f;
		}
		manager.FaderObject = O("Fader", lights);
		Animation fader = manager.FaderObject.AddComponent<Animation>();
		fader.AddClip(new AnimationClip("Take 001", 10f), "Take 001");
		// Take 001 becomes the fader's default clip. With playAutomatically off, it waits for a
		// script to play it.
		fader.clip = fader["Take 001"].clip;
		fader.playAutomatically = false;
		return stage;
	}

	static GameObject Chara(GameObject parent)
	{
		GameObject chara = O("L_Chara", parent);
		GameObject doll = O("doll_chara", chara);
		doll.AddComponent<ModelAnimation>();
		// The doll's dance is 10 s long here. Stamp's models use 30 s.
		doll.AddComponent<Animation>().AddClip(new AnimationClip("anim_dance", 10f), "anim_dance");
		return chara;
	}

	// MovieManager with the movie object (AR_Movie and its MobileMovieTexture).
	static GameObject Movie()
	{
		GameObject movie = O("MovieDummy", O("MovieManager"));
		movie.AddComponent<AR_Movie>();
		movie.AddComponent<SphereCollider>();
		return movie;
	}

	static ParticleSystem Particle() { return O("eff_glitter").AddComponent<ParticleSystem>(); }

	static void SoundDl()
	{
		soundScript_dl dl = O("soundScript_dl").AddComponent<soundScript_dl>();
		dl.sound = SoundPrefab();
		// These are two clips, se_dl_1 and se_dl_2.
		dl.se = Clips("se_dl_", 2, 1f);
	}

	// The photo support: the screenshot and share object (it shows the picture) and the preview.
	static UISupport Support(ArMenuTop top)
	{
		GameObject go = O("UISupport");
		UISupport support = go.AddComponent<UISupport>();
		GameObject shot = O("Screenshot", go);
		support.m_ScreenShot = shot.AddComponent<screenshotScript>();
		support.m_Share = shot.AddComponent<ShareScript>();
		// The screenshot object renders with the "picture" material, next to the screenshot and
		// share scripts.
		shot.AddComponent<MeshRenderer>().sharedMaterial = new Material("picture");
		O("Preview", go).AddComponent<previewScript>();
		support.m_UI = top;
		return support;
	}

	static void ArLive()
	{
		GameObject cam = ArCamera();
		// The checker holds names, not references. These must match the ARLiveManager object
		// created further down and the AR_Scenes object made by Scenes.
		ARLive_ARChecker checker = O("AR_Checker").AddComponent<ARLive_ARChecker>();
		checker.m_ManagerName = "ARLiveManager";
		checker.m_ARScenesName = "AR_Scenes";
		GameObject scenes = Scenes(Markers);
		for (int i = 0; i < Markers; i++)
		{
			// This relies on Scenes creating its children in index order. It gives every one of
			// the 8 targets its own stage and character.
			GameObject target = scenes.transform.GetChild(i).gameObject;
			Stage<ARLive_LightManager>(target);
			Chara(target);
		}
		O("Standard Directional light");
		ARLiveManager live = O("ARLiveManager").AddComponent<ARLiveManager>();
		live.m_Camera = cam;
		live.m_MovieDummy = Movie();
		live.m_MovieMaterial = new Material("movie");
		live.m_DummyMaterial = new Material("screen_dummy");
		live.m_Particle = Particle();
		// ArUi returns ArMenuTop, and the photo support keeps it as m_UI.
		ArMenuTop top = ArUi(ArMenuTop.enmSceneType.AR);
		live.m_UISupport = Support(top);
		SoundDl();
		SoundManager();
	}

	static void Stamp()
	{
		GameObject cam = ArCamera();
		// Unlike AR, Stamp builds one stage and one character at the scene root. The checker holds
		// them, and the AR_Scene objects are made empty.
		GameObject stage = Stage<Stamp_LightManager>(null), chara = Chara(null);
		Stamp_ARChecker checker = O("AR_Checker").AddComponent<Stamp_ARChecker>();
		checker.m_ManagerName = "StampManager";
		checker.m_ARScenesName = "AR_Scenes";
		checker.m_L_Stage = stage;
		checker.m_L_Chara = chara;
		Scenes(Markers);
		StampManager stamp = O("StampManager").AddComponent<StampManager>();
		stamp.m_Camera = cam;
		stamp.m_CngModel = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			// model_1 to model_7 sit under L_Chara next to the doll_chara that Chara made. Each
			// has a 30 s anim_dance.
			stamp.m_CngModel[i] = O("model_" + (i + 1), checker.m_L_Chara);
			stamp.m_CngModel[i].AddComponent<Animation>().AddClip(new AnimationClip("anim_dance", 30f), "anim_dance");
		}
		stamp.m_shadow = O("shadow", checker.m_L_Chara);
		stamp.m_MovieDummy = Movie();
		stamp.m_MovieMaterial = new Material("movie");
		stamp.m_DummyMaterial = new Material("screen_dummy");
		stamp.m_Particle = Particle();
		// The Stamp-type menu also gets "in" as its default clip, inside ArUi.
		stamp.m_UISupport = Support(ArUi(ArMenuTop.enmSceneType.Stamp));
		SoundDl();
		SoundManager();
	}

	// The test components that no game scene uses.
	static void Dev()
	{
		SoundManager();
		ArCamera();
		GameObject dummy = O("ARDummyScene");
		ARDummyScene ar = dummy.AddComponent<ARDummyScene>();
		// The one stage2 object is shared. SceneViewerTest below gets it as its stage.
		ar.m_Stage = O("stage2", dummy);
		ar.m_Stage.AddComponent<StageCtrl>();
		GameObject viewer = O("SceneViewerTest");
		viewer.AddComponent<Animation>().AddClip(new AnimationClip("Live", 10f), "Live");
		viewer.AddComponent<ModelAnimation>();
		viewer.AddComponent<SceneViewerTest>().stage = ar.m_Stage;
		O("FPSscript").AddComponent<FPSscript>().text = Prefab<TextMesh>("FPS").gameObject;
		GameObject hidden = O("DisableRenderer");
		hidden.AddComponent<DisableRenderer>();
		// One mesh sits directly under DisableRenderer and one inside a child group, so both the
		// direct and the nested renderers are present.
		Render(hidden, "mesh1", "mesh");
		Render(O("group", hidden), "mesh2", "mesh");
		GameObject doll = O("AR_Dummy");
		doll.AddComponent<MeshRenderer>();
		doll.AddComponent<SphereCollider>();
		doll.AddComponent<AR_Dummy>();
		GameObject inst = O("InstController");
		inst.transform.position = new Vector3(40, 0, 0);
		inst.AddComponent<InstController>();
		// This refers to the first marker's id, the same as AR_Scene0.
		O("CameraEffector").AddComponent<CameraEffector>().targetID = "target1";
		soundScript sound = O("soundScript").AddComponent<soundScript>();
		sound.sound = SoundPrefab();
		sound.bgm = Clips("dev_bgm_", 1, 30f);
		sound.se = Clips("dev_se_", 1, 1f);
		GameObject pages = O("HelpPageController");
		pages.AddComponent<HelpPageController>();
		for (int i = 1; i <= 5; i++) O("page_" + i, pages);
	}
}
