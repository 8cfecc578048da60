// Stand-in for the phone's Java plug-in net.quadato.intent.tweetIntent, reached through AndroidJavaObject.
using UnityEngine;

namespace net.quadato.intent
{
	public class tweetIntent
	{
		// The share sheet with the text and the picture's address; the stand-in logs what would be shared.
		public static void tweet(string text, string imageUrl)
		{
			Player.Log("share: " + text + " " + imageUrl);
		}
	}
}
