// Stands in for the Fenrero web console: it writes the atas-bridge.json that AtasBridge reads, takes the snapshots
// posted to /api/atas/bridge with its Bearer token on 127.0.0.1, and prints each one in a line.
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;

var port = args.Length > 0 && int.TryParse(args[0], out var given) ? given : 5080;
var url = $"http://127.0.0.1:{port}/api/atas/bridge";
var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
var config = Path.Combine(
	OperatingSystem.IsMacOS()
		? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "Application Support")
		: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
	"Fenrero",
	"atas-bridge.json");
Directory.CreateDirectory(Path.GetDirectoryName(config)!);
File.WriteAllText(config, JsonSerializer.Serialize(new { url, token }));

using var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"Console stand-in listening on {url}; bridge config written to {config}");

while (true)
{
	var context = await listener.GetContextAsync();
	var request = context.Request;
	if (request.HttpMethod != "POST" || request.Url?.AbsolutePath != "/api/atas/bridge")
		context.Response.StatusCode = 404;
	else if (request.Headers["Authorization"] != $"Bearer {token}")
		context.Response.StatusCode = 401;
	else
	{
		try
		{
			using var snapshot = await JsonDocument.ParseAsync(request.InputStream);
			var root = snapshot.RootElement;
			var signals = root.GetProperty("signals");
			var last = signals.GetArrayLength() == 0 ? "none" : string.Join(" ",
				signals[signals.GetArrayLength() - 1].EnumerateObject().Select(field => $"{field.Name} {field.Value}"));
			var position = root.GetProperty("position") is { ValueKind: JsonValueKind.Object } held ? held.GetProperty("quantity").ToString() : "0";
			Console.WriteLine($"#{root.GetProperty("sequence")} {root.GetProperty("strategy")} {root.GetProperty("instrument")} " +
				$"{root.GetProperty("state")} position {position} signals {signals.GetArrayLength()} " +
				$"orders {root.GetProperty("orders").GetArrayLength()} last signal: {last}");
			context.Response.StatusCode = 204;
		}
		catch (Exception error) when (error is JsonException or KeyNotFoundException or InvalidOperationException)
		{
			context.Response.StatusCode = 400;
		}
	}
	context.Response.Close();
}
