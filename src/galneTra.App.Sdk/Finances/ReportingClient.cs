/*
 * Fetches report metadata and generated report content over the shared resilient HTTP client.
 * Generate returns the raw response stream. GeneratePages reads that whole stream into memory,
 * splits it on the "--page--" boundary, drops each part's header block, and yields each part's
 * body as a byte array. ParseMultipartPages finds boundaries and header ends with the byte search
 * in IndexOf.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Platform.Standard.Http;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.App.Sdk.Finances;

[Localizable(false)]
public class ReportingClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<ReportingClient>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// Requests the descriptor for the given report number and deserializes it, typed as nullable.
    /// </summary>
    public Task<ReportDescriptor?> Get(string reportNumber)
    {
        return Http.To(reportNumber)
                   .GetAsync<ReportDescriptor?>(nameof(Get));
    }

    public Task<Stream> Generate(string reportNumber,
                                 Action<QueryFilter>[] queryFilters,
                                 params Action<QueryFilter>[] queryFilterFuncs)
    {
        // Both filter arrays are applied, the explicit array first and then the params array.
        return Http.To(reportNumber)
                   .With(queryFilters)
                   .With(queryFilterFuncs)
                   .StreamAsync(nameof(Generate));
    }

    public IAsyncEnumerable<byte[]> GeneratePages(string reportNumber,
                                                  Action<QueryFilter>[] queryFilters,
                                                  params Action<QueryFilter>[] queryFilterFuncs)
    {
        // The async iterator body only runs once enumeration begins, so no request is sent until
        // the caller starts iterating.
        return GeneratePagesCore(reportNumber, queryFilters, queryFilterFuncs);
    }

    private async IAsyncEnumerable<byte[]> GeneratePagesCore(
        string reportNumber,
        Action<QueryFilter>[] queryFilters,
        Action<QueryFilter>[] queryFilterFuncs,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // The response stream is disposed when enumeration completes or the caller stops early.
        await using var stream = await Generate(reportNumber, queryFilters, queryFilterFuncs);

        await foreach (var page in ParseMultipartPages(stream, cancellationToken))
        {
            yield return page;
        }
    }

    private static async IAsyncEnumerable<byte[]> ParseMultipartPages(
        Stream stream,
        [EnumeratorCancellation] CancellationToken token)
    {
        using var ms = new MemoryStream();

        // No page is yielded until the entire response has been buffered.
        await stream.CopyToAsync(ms, token);

        var bytes = ms.ToArray();

        var boundary = System.Text.Encoding.ASCII.GetBytes("--page--");
        var headerEnd = "\r\n\r\n"u8.ToArray();

        int index = IndexOf(bytes, boundary, 0);
        // With no boundary at all, the sequence is empty.
        if (index < 0)
            yield break;

        while (!token.IsCancellationRequested)
        {
            index += boundary.Length;

            // Skip terminator "--page----"
            if (index + 1 >= bytes.Length)
                break;

            // Two dashes right after a boundary mark the closing boundary.
            if (bytes[index] == '-' && bytes[index + 1] == '-')
                break;

            // Skip CRLF after boundary
            if (index + 1 < bytes.Length &&
                bytes[index] == '\r' && bytes[index + 1] == '\n')
            {
                index += 2;
            }

            // Find header end
            int contentStart = IndexOf(bytes, headerEnd, index);
            if (contentStart < 0)
                break;

            contentStart += headerEnd.Length;

            // Find next boundary
            int next = IndexOf(bytes, boundary, contentStart);

            // If no later boundary exists, the part runs to the end of the buffer, so an
            // unterminated last part is still yielded.
            int end = next >= 0 ? next : bytes.Length;

            // Example: in "--page--\r\nH: x\r\n\r\nABC--page----" the body spans 18..21 and yields
            // "ABC". Empty bodies are skipped.
            if (end > contentStart)
            {
                var content = bytes[contentStart..end];

                yield return content;
            }

            if (next < 0)
                break;

            // Move forward
            index = next;
        }
    }

    private static int IndexOf(byte[] haystack, byte[] needle, int start)
    {
        // Returns -1 when the needle cannot fit after start, including when start is already past
        // the end.
        for (int i = start; i <= haystack.Length - needle.Length; i++)
        {
            bool match = true;

            for (int j = 0; j < needle.Length; j++)
            {
                if (haystack[i + j] != needle[j])
                {
                    match = false;
                    break;
                }
            }

            if (match)
                return i;
        }

        return -1;
    }
}
