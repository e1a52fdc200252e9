/*
 * Publishes the latest strategy snapshot as JSON to a web console every two seconds. Update stores
 * the snapshot, and its first call starts the background loop. On each pass the loop rereads the
 * config file, checks the URL and token, and posts a copy stamped with a rising sequence number.
 * Dispose cancels the loop.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;

namespace Fenrero.Atas;

internal sealed class AtasBridge : IDisposable
{
    static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);
    /// <summary>
    /// Redirects are off, so a post reaches only the endpoint that passed the checks below. A send
    /// that runs past four seconds is cancelled, and the loop tries again on its next pass.
    /// </summary>
    static readonly HttpClient Client = new(new HttpClientHandler { AllowAutoRedirect = false })
    {
        Timeout = TimeSpan.FromSeconds(4),
    };
    static readonly string ConfigPath = Path.Combine(
        OperatingSystem.IsMacOS()
            ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "Application Support")
            : Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "Fenrero",
        "atas-bridge.json");

    readonly CancellationTokenSource stop = new();
    AtasSnapshot? latest;
    Task? publisher;

    public void Update(AtasSnapshot snapshot)
    {
        Volatile.Write(ref latest, snapshot);
        publisher ??= PublishAsync(stop.Token);
    }

    async Task PublishAsync(CancellationToken cancellationToken)
    {
        using var timer = new PeriodicTimer(TimeSpan.FromSeconds(2));
        long sequence = 0;
        try
        {
            do
            {
                // The config is read on every pass, so edits take effect without a restart. With
                // no file or no snapshot yet, nothing is sent.
                if (Volatile.Read(ref latest) is { } snapshot && File.Exists(ConfigPath))
                {
                    try
                    {
                        var config = JsonSerializer.Deserialize<BridgeConfig>(await File.ReadAllTextAsync(ConfigPath, cancellationToken), JsonOptions);
                        // Accepts only a 64-character token and an absolute URL whose path is
                        // exactly /api/atas/bridge, with no user info, query or fragment. Plain
                        // http is allowed only to a loopback host.
                        if (config is { Token.Length: 64 } &&
                            Uri.TryCreate(config.Url, UriKind.Absolute, out var endpoint) &&
                            ((endpoint.Scheme == Uri.UriSchemeHttps || endpoint.Scheme == Uri.UriSchemeHttp && endpoint.IsLoopback) &&
                             endpoint.AbsolutePath == "/api/atas/bridge" && endpoint.UserInfo.Length == 0 && endpoint.Query.Length == 0 && endpoint.Fragment.Length == 0))
                        {
                            using var request = new HttpRequestMessage(HttpMethod.Post, endpoint);
                            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", config.Token);
                            // The record copy carries the next sequence number and leaves latest
                            // unchanged. The count rises only when a post is attempted.
                            request.Content = JsonContent.Create(snapshot with { Sequence = ++sequence }, options: JsonOptions);
                            // Reading stops at the headers. The status is not checked, and
                            // disposing drops the body.
                            using var response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                        }
                    }
                    catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException or HttpRequestException or OperationCanceledException or FormatException)
                    {
                        // Strategy processing must never fail because the web console is closed.
                    }
                }
            } while (await timer.WaitForNextTickAsync(cancellationToken));
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            // Disposal cancels the periodic publisher.
        }
    }

    public void Dispose()
    {
        stop.Cancel();
        stop.Dispose();
    }

    sealed record BridgeConfig(string Url, string Token);
}
