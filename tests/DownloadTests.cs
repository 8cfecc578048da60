// Jobs 1 and 10: the content download at launch and the relay download, through the content host.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DownloadTests
{
	/// <summary>
	/// A fresh data folder starts the download, and the progress log must run from file 0 to file
	/// 43 of 44. The first line may already show 100 of 100, so either form of the opening line is
	/// accepted.
	/// </summary>
	[Fact]
	public void LaunchSavesTheContentThenSkipsWhatIsSaved()
	{
		Content.Serve();
		string data = Launch.Scene("DownLoad");
		Launch.UntilScene("First_start", 200);
		Assert.True(Launch.Logged("gui: DownLoad...0/44(0/100)") || Launch.Logged("gui: DownLoad...0/44(100/100)"));
		Assert.True(Launch.Logged("gui: DownLoad...43/44(100/100)"));
		string cache = Application.temporaryCachePath;
		Assert.Equal(44, Directory.GetFiles(cache).Length);
		// Saved files are renamed from the host's names, so bytes are compared across that
		// mapping. For example, member7_after_data.mp3 is saved as movie7_e.mp3.
		Assert.Equal(File.ReadAllBytes(Path.Combine(Content.Data, "member7_after_data.mp3")), File.ReadAllBytes(Path.Combine(cache, "movie7_e.mp3")));
		Assert.Equal(File.ReadAllBytes(Path.Combine(Content.Data, "member1_before_141226.mp3")), File.ReadAllBytes(Path.Combine(cache, "movie1_s2.mp3")));

		// Relaunching on the same folder, with every file already saved, must reach First_start
		// within 0.1 seconds and log no progress line at all.
		Launch.Scene("DownLoad", data);
		Launch.UntilScene("First_start", 0.1f);
		Assert.DoesNotContain(Player.LogLines, l => l.StartsWith("gui: DownLoad"));
	}

	[Fact]
	public void AFileTheHostLacksGoesToTheErrorScene()
	{
		string data = Content.Downloaded();
		// One cached file is removed and its source is hidden on the host, so a single fetch
		// fails. The finally block renames the source back so that later tests find the host
		// complete.
		File.Delete(Path.Combine(data, "cache", "movie3.ogv"));
		string missing = Path.Combine(Content.Data, "member3_live_data.ogv");
		File.Move(missing, missing + ".away");
		try
		{
			Launch.Scene("DownLoad", data);
			Launch.UntilScene("DownLoadError", 10);
			// The failed fetch must leave no file behind in the cache.
			Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "movie3.ogv")));
		}
		finally
		{
			File.Move(missing + ".away", missing);
		}
	}

	[Fact]
	public void RecordPlayDownloadsTheRelayForTheOpenedCountThenLoadsStamp()
	{
		string data = Launch.Scene("Record", Content.Downloaded());
		// The save is changed to three open packages and record mode before the relaunch, so the
		// scene starts from that state.
		foreach (var maker in new[] { SaveManager.enumInst.Maker_1, SaveManager.enumInst.Maker_2, SaveManager.enumInst.Maker_3 }) SaveManager.openPackage(maker);
		SaveManager.checkFirstMode(SaveManager.enmMode.record);
		Launch.Scene("Record", data);
		Player.Run(1);
		Launch.Tap("Button_Play");
		Launch.UntilScene("Stamp", 10);
		// With three packages open, the relay comes from 1_2_3_live and is saved as movie_r_2.
		// Both the video and the audio must match byte for byte.
		string relay = Path.Combine(Content.Data, "1_2_3_live.");
		Assert.Equal(File.ReadAllBytes(relay + "ogv"), File.ReadAllBytes(Path.Combine(Application.temporaryCachePath, "movie_r_2.ogv")));
		Assert.Equal(File.ReadAllBytes(relay + "mp3"), File.ReadAllBytes(Path.Combine(Application.temporaryCachePath, "movie_r_2.mp3")));
	}

	[Fact]
	public void AMissingRelayGoesToTheErrorScene()
	{
		// Only the audio of the 1_2 relay is hidden, so the video is saved but the audio fetch
		// fails, which the two cache checks confirm.
		string missing = Path.Combine(Content.Data, "1_2_live.mp3");
		File.Move(missing, missing + ".away");
		try
		{
			Launch.Scene("DownLoad2", Content.Downloaded());
			Launch.UntilScene("DownLoadError", 10);
			Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "movie_r_1.ogv")));
			Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "movie_r_1.mp3")));
		}
		finally
		{
			File.Move(missing + ".away", missing);
		}
	}
}
