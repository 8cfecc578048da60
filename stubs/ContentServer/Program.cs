// Stand-in for the game's content host (cache.label.example): `ContentServer FOLDER [PORT]` serves FOLDER
// on 127.0.0.1 until killed.
using System;
using System.Threading;

namespace ContentServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 1 || args.Length > 2)
			{
				Console.Error.WriteLine("usage: ContentServer FOLDER [PORT]");
				return 2;
			}
			using (Server server = new Server(args[0], args.Length > 1 ? int.Parse(args[1]) : 0))
			{
				Console.WriteLine("serving " + args[0] + " on http://127.0.0.1:" + server.Port);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
