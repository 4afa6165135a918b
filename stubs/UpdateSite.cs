// Stand-in for the update site http://media-player.example/, which can't be had here.
// Serves the files of a folder by the request's URL path on 127.0.0.1:PORT, 404 for the rest;
// the program reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT).
// Usage: mono UpdateSite.exe PORT FOLDER
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

class UpdateSite
{
	public static void Main(string[] args)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		while (true) {
			using (TcpClient client = listener.AcceptTcpClient()) {
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream);
				// a proxy's request line: GET http://media-player.example/releases/version HTTP/1.1
				Uri url = new Uri(reader.ReadLine().Split(' ')[1]);
				while (!string.IsNullOrEmpty(reader.ReadLine())) {
				}
				string path = Path.Combine(args[1], url.AbsolutePath.TrimStart('/'));
				bool found = File.Exists(path);
				byte[] data = found ? File.ReadAllBytes(path) : new byte[0];
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + (found ? "200 OK" : "404 Not Found")
					+ "\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(data, 0, data.Length);
			}
		}
	}
}
