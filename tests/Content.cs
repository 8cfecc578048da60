// The content host for the tests: a folder filled by the README's fill command, served on 127.0.0.1,
// with the player's HTTP going through it as a proxy. Downloaded launches are kept as templates.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;

static class Content
{
	static ContentServer.Server server;
	static string folder, downloaded;

	public static string Data { get { Serve(); return Path.Combine(folder, "artist_r", "data"); } }

	public static void Serve()
	{
		if (server != null) return;
		string root = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root);
		folder = Launch.NewData();
		Process.Start("bash", new[] { Path.Combine(root, "stubs", "ContentServer", "fill.sh"), folder }).WaitForExit();
		server = new ContentServer.Server(folder);
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
	}

	// A player data folder after a launch that downloaded all content (made once, then copied).
	public static string Downloaded()
	{
		if (downloaded == null)
		{
			Serve();
			downloaded = Launch.Scene("DownLoad");
			Launch.UntilScene("First_start", 200);
			Player.Quit();
		}
		string data = Launch.NewData();
		foreach (string f in Directory.GetFiles(downloaded, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(data, Path.GetRelativePath(downloaded, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		return data;
	}
}
