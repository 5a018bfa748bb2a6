// Small replacement for the server behind PromoAppController's fixed URLs, which cannot be had here:
// binds 127.0.0.1 only and serves the files of www/ by the request's path, whatever host the request
// names, so the game reaches it through the standard http_proxy setting.
// Start: dotnet run --project stubs/PromoServer -- PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class PromoServer
{
	static string Root => Path.Combine(AppContext.BaseDirectory, "www");

	public static void Main(string[] args)
	{
		var listener = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("Promo server on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Serves www/ on 127.0.0.1:port (0 takes a free port) until the process ends.</summary>
	public static TcpListener Start(int port)
	{
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				var client = await listener.AcceptTcpClientAsync();
				_ = Task.Run(() => Serve(client));
			}
		});
		return listener;
	}

	static void Serve(TcpClient client)
	{
		using (client)
		using (var stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.ASCII);
			var target = reader.ReadLine()?.Split(' ')[1];
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			// A proxy-form request names the whole URL; only its path is used.
			var file = Path.Combine(Root, new Uri(new Uri("http://localhost"), target).AbsolutePath.TrimStart('/'));
			bool found = File.Exists(file);
			var body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
			var head = $"HTTP/1.1 {(found ? "200 OK" : "404 Not Found")}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(body);
		}
	}
}
