// Job 16: the Dev layout's components and SmartARController's public calls.
using System;
using Object = UnityEngine.Object;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using smartar;
using UnityEngine;
using Xunit;

public class DevTests
{
	/// <summary>
	/// Sets the pressed label and then runs one frame. GUI.Button returns true only during that
	/// frame, because EndFrame clears the label.
	/// </summary>
	static void Press(string label) { Player.PressGui(label); Player.Frame(); }

	[Fact]
	public void DevComponentsDoTheirWork()
	{
		Launch.Scene("Dev");
		Player.Run(1.1f);
		Assert.Contains("AR Scene", GUI.Drawn);
		Assert.Contains("SceneViewerTest", GUI.Drawn);
		Assert.True(GameObject.Find("SceneViewerTest").animation.IsPlaying("Live"));
		// After 1.1 seconds the FPS text must have logged 30.00.
		Assert.True(Launch.Logged("text FPS(Clone): FPS: 30.00"));
		Assert.False(GameObject.Find("mesh1").renderer.enabled || GameObject.Find("mesh2").renderer.enabled);
		AudioSource inst = GameObject.FindGameObjectsWithTag("sound").Single(o => o.GetComponent<soundEntityScript>().isInst).audio;
		// The instrument's volume is compared to one decimal place.
		Assert.Equal(0.25f, inst.volume, 1);

		StageCtrl stage = Launch.Find<StageCtrl>("stage2");
		Press("Hide");
		Assert.True(stage.isHide);
		Press("Hide");
		Assert.False(stage.isHide);

		soundScript sound = Object.FindObjectOfType<soundScript>();
		sound.setBGM(0);
		sound.playSound(0);
		Player.Frame();
		Assert.True(Launch.Logged("sound: dev_bgm_1") && Launch.Logged("sound: dev_se_1"));

		Object.FindObjectOfType<HelpPageController>().setPanelScale(1, 2);
		// Of page_1 to page_5, exactly pages 2 and 3 must be shown.
		Assert.Equal(new[] { "page_2", "page_3" }, Enumerable.Range(1, 5).Select(i => "page_" + i).Where(Launch.Shown));

		SaveManager.AddSceneCount(SaveManager.SceneCountID.Stamp);
		SaveManager.DebugSceneCountDraw(SaveManager.SceneCountID.Stamp, "Stamp");
		// Expects a count of 1 because this launch starts with fresh save data and adds one Stamp.
		Assert.Contains("Stamp COUNT :1", GUI.Drawn);

		// Destroying the sound manager must not make InstController throw during the frames that
		// follow.
		Object.Destroy(soundManager.Instance.gameObject);
		Player.Run(0.1f);
		Assert.DoesNotContain(Player.LogLines, l => l.StartsWith("Exception in InstController"));

		Press("Back NextScene1");
		Launch.UntilScene("Title_Menu", 0.1f);
	}

	[Fact]
	public void CameraEffectorFollowsAShownTargetsPose()
	{
		Launch.Scene("Dev");
		StandInCamera.Show(Layouts.MarkerFile(1), new smartar.Vector3(0.1f, 0.2f, 0.3f), new smartar.Quaternion(0, 0, 0, 1));
		Player.Run(0.3f);
		CameraEffector effector = Object.FindObjectOfType<CameraEffector>();
		// For the pose (0.1, 0.2, 0.3), the effector must sit at (30, 90, 60).
		Assert.Equal(new UnityEngine.Vector3(30, 90, 60), effector.transform.position);

		RecognitionResult result = new RecognitionResult();
		Object.FindObjectOfType<SmartARController>().GetResult("target1", ref result);
		Transform t = new GameObject().transform;
		effector.setPose(t, result, new smartar.Vector3(0.01f, 0.02f, 0.03f));
		// setPose with the offset (0.01, 0.02, 0.03) must place t at (33, 99, 66).
		Assert.Equal(new UnityEngine.Vector3(33, 99, 66), t.position);
	}

	static bool Recognized(SmartARController ar, string id)
	{
		RecognitionResult result = new RecognitionResult();
		ar.GetResult(id, ref result);
		return result.isRecognized_;
	}

	[Fact]
	public void TheControllersPublicCallsWork()
	{
		Launch.Scene("Dev");
		SmartARController ar = Object.FindObjectOfType<SmartARController>();
		ar.cameraDeviceSettings_ = new SmartARController.CameraDeviceSettings { focusMode = FocusMode.FOCUS_MODE_FIXED };
		StandInCamera.Show(Layouts.MarkerFile(2));
		Player.Run(0.3f);
		Assert.True(Recognized(ar, "target2") && !Recognized(ar, "target1"));
		Assert.True(ar.cameraFrameCount_ > 0 && ar.drawCount_ > 0);
		Assert.True(ar.recogCount_.Sum(c => (long)c) > 0 && ar.recogTime_.Sum(c => (long)c) > 0);

		ar.miscSettings_.showLandmarks = true;
		long[] before = StandInCamera.DrawCounts(ar.landmarkDrawer_);
		Player.Run(0.3f);
		long[] after = StandInCamera.DrawCounts(ar.landmarkDrawer_);
		Assert.True(after[3] > before[3] && after[4] > before[4] && after[5] > before[5]);

		// The buffer is 640×480 bytes plus half that again, 460800 in all. The second read is at
		// offset 307200, the first byte past the first 640×480 bytes.
		IntPtr image = Marshal.AllocHGlobal(640 * 480 * 3 / 2);
		ar.getImage(image, out ulong stamp);
		Assert.Equal(16, Marshal.ReadByte(image));
		Assert.Equal(128, Marshal.ReadByte(image, 640 * 480));
		Assert.True(stamp > 0);
		Marshal.FreeHGlobal(image);

		ulong frames = ar.cameraFrameCount_;
		ar.restartController();
		Player.Run(0.3f);
		// Restarting must reset the camera frame count while keeping recognition working. Two
		// recognition counters exist in this mode, and scene mapping leaves one.
		Assert.True(Recognized(ar, "target2") && ar.cameraFrameCount_ < frames);
		Assert.Equal(2, ar.recogCount_.Length);
		ar.reCreateController(RecognitionMode.RECOGNITION_MODE_SCENE_MAPPING);
		Player.Run(0.3f);
		Assert.True(Recognized(ar, "target2"));
		Assert.Single(ar.recogCount_);

		// After the map is loaded, one target remains. target1 is recognised only once the map
		// file itself is shown to the camera.
		string map = Path.Combine(Player.DataFolder, "scene.map");
		ar.loadSceneMap(map);
		Player.Run(0.3f);
		Assert.Single(ar.recognizerSettings_.targets);
		Assert.False(Recognized(ar, "target1"));
		StandInCamera.Show(map);
		Player.Run(0.3f);
		Assert.True(Recognized(ar, "target1"));
	}
}
