// Stand-in for the phone's Java plug-in net.quadato.screenshot.AddGallery, reached through AndroidJavaObject.
using System.IO;
using UnityEngine;

namespace net.quadato.screenshot
{
	public class AddGallery
	{
		// Copies the picture into the phone's gallery folder (Pictures, beside the app's files) and answers true.
		public static bool RegisterImage(string title, string path)
		{
			string gallery = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "Pictures");
			Directory.CreateDirectory(gallery);
			File.Copy(path, Path.Combine(gallery, title + Path.GetExtension(path)), true);
			Player.Log("gallery: " + title);
			return true;
		}
	}
}
