/*
 * HTTP client for the Serilog HTTP sink, used for debugging. It sends each request through one
 * shared HttpClient and prints every response's status code and reason phrase to the console.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Configuration;
using Serilog.Sinks.Http;

namespace QuavaVia;

internal sealed class DebugHttpClient : IHttpClient
{
    private readonly HttpClient _inner = new HttpClient();

    public void Configure(IConfiguration configuration)
    {
        // no config needed for debugging
    }

    public async Task<HttpResponseMessage> PostAsync(string requestUri, Stream contentStream)
    {
        // Disposing this content when the method ends also disposes the stream the caller passed
        // in.
        using var content = new StreamContent(contentStream);
        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
        var resp = await _inner.PostAsync(requestUri, content);
        Console.WriteLine($"[Serilog HTTP] {(int)resp.StatusCode} {resp.ReasonPhrase}");
        return resp;
    }
    /// <summary>
    /// Unlike the stream overload, here the caller builds and owns the content, and the token can
    /// cancel the send.
    /// </summary>
    public async Task<HttpResponseMessage> PostAsync(
    string requestUri, HttpContent content, CancellationToken cancellationToken)
    {
        var resp = await _inner.PostAsync(requestUri, content, cancellationToken);
        Console.WriteLine($"[Serilog HTTP] {(int)resp.StatusCode} {resp.ReasonPhrase}");
        return resp;
    }

    public void Dispose() => _inner.Dispose();
}
