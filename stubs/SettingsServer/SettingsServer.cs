// Stand-in for the game's settings server: answers a GET for any path, on 127.0.0.1, with the
// settings JSON that it was started with. The game reaches it through http_proxy.
// Usage: dotnet run --project stubs/SettingsServer -- PORT '{"askReview":1}'
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class SettingsServer
{
	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]), args[1]);
		Console.WriteLine("Settings server on 127.0.0.1:" + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	public static TcpListener Start(int port, string settings)
	{
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				using (TcpClient client = listener.AcceptTcpClient())
				using (NetworkStream stream = client.GetStream())
				{
					var reader = new StreamReader(stream);
					while (!string.IsNullOrEmpty(reader.ReadLine())) { }
					byte[] body = Encoding.UTF8.GetBytes(settings);
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head);
					stream.Write(body);
				}
			}
		}) { IsBackground = true }.Start();
		return listener;
	}
}
