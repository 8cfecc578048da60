// Stand-in for the game's content host (cache.label.example): serves the files of a folder on 127.0.0.1
// over HTTP/1.1 (GET, HEAD), for origin-form and proxy-form requests, one task per connection.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ContentServer
{
	public sealed class Server : IDisposable
	{
		readonly string root;
		readonly TcpListener listener;

		public Server(string folder, int port = 0)
		{
			root = Path.GetFullPath(folder);
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Task.Run(Accept);
		}

		public int Port { get; }

		public void Dispose()
		{
			listener.Stop();
		}

		async Task Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		async Task Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string[] request = (await ReadHead(stream)).Split(' ');
					string method = request[0];
					string file = request.Length == 3 ? Resolve(request[1]) : null;
					byte[] body = null;
					string status = "200 OK";
					if (method != "GET" && method != "HEAD") status = "405 Method Not Allowed";
					else if (file == null || !File.Exists(file)) status = "404 Not Found";
					else body = File.ReadAllBytes(file);
					if (body == null) body = Encoding.ASCII.GetBytes(status + "\n");
					string head = "HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nContent-Type: " + (status == "200 OK" ? "application/octet-stream" : "text/plain") + "\r\nConnection: close\r\n\r\n";
					await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
					if (method != "HEAD") await stream.WriteAsync(body);
				}
				catch (Exception)
				{
				}
			}
		}

		// Reads the request head; returns its first line.
		static async Task<string> ReadHead(NetworkStream stream)
		{
			StringBuilder head = new StringBuilder();
			byte[] one = new byte[1];
			while (head.Length < 16384 && await stream.ReadAsync(one) == 1)
			{
				head.Append((char)one[0]);
				if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n") break;
			}
			string text = head.ToString();
			int end = text.IndexOf("\r\n", StringComparison.Ordinal);
			return end < 0 ? text : text.Substring(0, end);
		}

		// Maps "/a/b" or "http://host/a/b" to a file under the folder, or null when it would leave it.
		string Resolve(string target)
		{
			int scheme = target.IndexOf("://", StringComparison.Ordinal);
			if (scheme >= 0)
			{
				int slash = target.IndexOf('/', scheme + 3);
				target = slash < 0 ? "/" : target.Substring(slash);
			}
			int query = target.IndexOfAny(new[] { '?', '#' });
			if (query >= 0) target = target.Substring(0, query);
			string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(target).TrimStart('/')));
			return path.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? path : null;
		}
	}
}
