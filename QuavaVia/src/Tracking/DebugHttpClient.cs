/*
 * Implements the Serilog HTTP sink client by forwarding each post to one shared HttpClient and
 * printing the response status code and reason to the console.
 */
using Microsoft.Extensions.Configuration;
using Serilog.Sinks.Http;

namespace QuavaVia.Tracking;

internal sealed class DebugHttpClient : IHttpClient
{
    private readonly HttpClient _inner = new();

    /// <summary>
    /// Configuration is ignored, so the inner client keeps its default settings.
    /// </summary>
    public void Configure(IConfiguration configuration)
    {
    }

    public async Task<HttpResponseMessage> PostAsync(
        string requestUri,
        Stream contentStream)
    {
        // Disposing this content when the call ends also disposes the caller's stream.
        using var content = new StreamContent(contentStream);
        content.Headers.ContentType =
            new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

        var response = await _inner.PostAsync(requestUri, content);
        Console.WriteLine($"[Serilog HTTP] {(int)response.StatusCode} {response.ReasonPhrase}");
        return response;
    }

    /// <summary>
    /// Unlike the stream overload, this one leaves disposing the passed content to the caller.
    /// </summary>
    public async Task<HttpResponseMessage> PostAsync(
        string requestUri,
        HttpContent content,
        CancellationToken cancellationToken)
    {
        var response = await _inner.PostAsync(
            requestUri,
            content,
            cancellationToken);

        Console.WriteLine($"[Serilog HTTP] {(int)response.StatusCode} {response.ReasonPhrase}");

        return response;
    }

    /// <summary>
    /// Disposing this client ends the inner HttpClient, so later posts cannot use it.
    /// </summary>
    public void Dispose()
    {
        _inner.Dispose();
    }
}
