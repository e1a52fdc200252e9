/*
 * Checks that replaying GBEmaVwap posts snapshots to the URL in atas-bridge.json with its Bearer
 * token. It also checks that with no config, or one pointing elsewhere, nothing arrives and the
 * strategy still trades. Listen writes the config, runs the replay, then accepts posts on a
 * loopback HttpListener until a matching snapshot arrives or four seconds pass.
 */
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Xunit;

namespace Fenrero.Atas.Tests;

public class BridgeTests
{
	private static readonly string Config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fenrero", "atas-bridge.json");

	/// <summary>
	/// Runs when the module loads, before Config is read. .NET on Unix takes ApplicationData from
	/// XDG_CONFIG_HOME, so the config lands in a temporary folder.
	/// </summary>
	[ModuleInitializer]
	internal static void UseTemporaryApplicationData() =>
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("fenrero").FullName);

	private static bool Published(string body) =>
		body.Contains("\"instrument\":\"MES\"") && body.Contains("\"strategy\":\"GBEmaVwap\"") && body.Contains("\"side\":\"Buy\"");

	private static async Task<List<(string? Authorization, string Body)>> Listen(string? path, Action run)
	{
		// Port 0 makes the OS pick a free loopback port, which is released and reused for the
		// HttpListener.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		var port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		using var listener = new HttpListener();
		listener.Prefixes.Add($"http://127.0.0.1:{port}/");
		listener.Start();
		Directory.CreateDirectory(Path.GetDirectoryName(Config)!);
		File.Delete(Config);
		if (path is not null)
			File.WriteAllText(Config, $$"""{"url":"http://127.0.0.1:{{port}}{{path}}","token":"{{new string('a', 64)}}"}""");
		var received = new List<(string?, string)>();
		var stop = DateTime.UtcNow.AddSeconds(4);
		try
		{
			run();
			// Posts are read after run returns, until one body matches Published or the deadline
			// passes.
			while (DateTime.UtcNow < stop && !received.Any(post => Published(post.Item2)))
			{
				var next = listener.GetContextAsync();
				if (await Task.WhenAny(next, Task.Delay(stop - DateTime.UtcNow)) != next) break;
				var context = await next;
				received.Add((context.Request.Headers["Authorization"], await new StreamReader(context.Request.InputStream).ReadToEndAsync()));
				context.Response.StatusCode = 204;
				context.Response.Close();
			}
		}
		finally
		{
			// Deleting the config in finally keeps later tests from seeing it.
			File.Delete(Config);
		}
		return received;
	}

	[Fact]
	public async Task PublishesTheSnapshotWithTokenStrategyAndSignal()
	{
		var strategy = Replay.Create<GBEmaVwap>(code: "MES");
		var received = await Listen("/api/atas/bridge", () => Replay.Run(strategy, EmaVwapTests.Crosses));
		strategy.Dispose();
		Assert.All(received, post => Assert.Equal("Bearer " + new string('a', 64), post.Authorization));
		Assert.Contains(received, post => Published(post.Body));
	}

	[Theory]
	[InlineData(null)]
	[InlineData("/api/other")]
	public async Task NothingIsSentWithoutAValidConfigAndTheStrategyGoesOn(string? path)
	{
		var strategy = Replay.Create<GBEmaVwap>();
		var received = await Listen(path, () => Replay.Run(strategy, EmaVwapTests.Crosses));
		strategy.Dispose();
		Assert.Empty(received);
		Assert.NotEmpty(strategy.Fills());
	}
}
