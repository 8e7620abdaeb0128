/*
 * Downloads release files for the updater through the IFileDownloader interface. For network URLs,
 * DownloadFile sends a HEAD request to learn the size, then fetches 512,000-byte ranges in
 * parallel into numbered files in a per-target temp directory, and finally joins them in name
 * order into the target file. URLs starting with "file:" are copied or read straight from disk
 * instead. One HttpClient, made in the constructor and released by Dispose, serves every request,
 * and each call's headers go on its own request messages. Chunk files already on disk are skipped,
 * so a repeated download resumes from the chunks a failed attempt left behind.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using Velopack.Sources;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System;

using Error = galneTra.Platform.Standard.Models.Error;
using Path = System.IO.Path;

namespace galneTra.UI.Desktop.Shared.Extensions.ReleaseUpdates;

public class ChunkedDownloader : IFileDownloader, IDisposable
{
    /// <summary>
    /// The client timeout of 120 minutes matches DownloadTimeout, so the client does not end a full
    /// download before the linked token does. The User-Agent goes on the default headers, so every
    /// request carries the product name and version.
    /// </summary>
    public ChunkedDownloader()
    {
        _httpClient = new() { Timeout = TimeSpan.FromMinutes(120) };

        _httpClient.DefaultRequestHeaders.UserAgent.Add(new(AssemblyHelper.AssemblyProduct, AssemblyHelper.Version.ToString()));
    }

    readonly HttpClient _httpClient;

    /// <summary>
    /// This is a struct, so WithFileSize changes the copy it is called on and returns that copy,
    /// and the caller must assign the result back. DownloadDir is worked out once, when the context
    /// is built, from the temp path, the product name and the target file's name without its
    /// extension.
    /// </summary>
    struct FileDownloadContext(Uri fileUrl, Uri targetFile, HttpClient httpClient)
    {
        /// <summary>
        /// This is 512,000 decimal bytes, not 512 KiB.
        /// </summary>
        public static long ChunkSize => 512_000;

        public static int DownloadTimeout => 7200; //120 minutes

        public static int ChunkDownloadTimeout => 600; //10 minutes

        /// <summary>
        /// Half the logical processors, but at least one: 8 gives 4, and 1 gives 0, which is raised
        /// to 1.
        /// </summary>
        public static int MaxThreadCount => Math.Max(1, Environment.ProcessorCount / 2);

        long _fileSize;

        public long FileSize { readonly get => _fileSize; private set => _fileSize = value; }

        /// <summary>
        /// Rounds up so the last partial chunk counts: 1,200,000 bytes gives 2.34, so 3 chunks. A
        /// size of 0 gives 0 chunks.
        /// </summary>
        public readonly int ChunkCount => (int)Math.Ceiling(FileSize / (double)ChunkSize);

        public Uri FileUrl { get; } = fileUrl;

        public HttpClient HttpClient { get; } = httpClient;

        public IDictionary<string, string> Headers { get; init; }

        public DirectoryInfo DownloadDir { get; } = new DirectoryInfo(Path.GetFullPath(Path.Combine(Path.GetTempPath(), AssemblyHelper.AssemblyProduct, Path.GetFileNameWithoutExtension(targetFile.AbsoluteUri))))
                                                         .EnsureExist();

        public FileDownloadContext WithFileSize(long fileSize)
        {
            FileSize = fileSize;

            return this;
        }
    }

    /// <summary>
    /// Network path: a HEAD request for the size, parallel ranged GETs into chunk files, a merge
    /// into targetFile, and then removal of the chunk directory.
    /// </summary>
    public async Task DownloadFile(string url, string targetFile, Action<int> progress, IDictionary<string, string> headers = null, double timeoutSeconds = 600, CancellationToken cancellationToken = default)
    {
        // Local files skip chunking and the temp directory completely.
        if (IsFileScheme(url))
        {
            await DownloadFromFileSystem(url, targetFile, progress, cancellationToken)
                .ConfigureAwait(false);

            return;
        }

        TaskExecutionContext<int> runContext = null;

        // The headers go on this call's requests only, so they do not carry over to later
        // requests from this instance.
        var context = new FileDownloadContext(new Uri(url),
                                              new Uri(targetFile),
                                              _httpClient) { Headers = headers };

        try
        {
            // The two-hour limit is linked with the caller's token, so either one cancels the HEAD
            // request, every chunk and the merge.
            using var timeoutCts = new CancellationTokenSource(TimeSpan.FromSeconds(FileDownloadContext.DownloadTimeout));
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token);
            var token = cts.Token;

            //NOTE: First validate if the file exists and get the file size
            using var sizeRequest = new HttpRequestMessage(HttpMethod.Head, url);
            ApplyHeaders(sizeRequest.Headers, headers);
            using var sizeResponse = await _httpClient.SendAsync(sizeRequest, token)
                                                      .ConfigureAwait(false);
            sizeResponse.EnsureSuccessStatusCode();

            // A missing Content-Length becomes 0 and is rejected below, so servers that do not
            // report a size cannot be downloaded.
            var fileSize = sizeResponse.Content.Headers.ContentLength ?? 0;

            if (fileSize <= 0) //NOTE: Empty file is valid but empty files will not be updated so, consider it as invalid
                throw new Exception($"File size invalid: {url}, size: {fileSize}");

            context = context.WithFileSize(fileSize);

            // Chunks finish out of order on several threads, so the lock and lastProgress let only
            // rising values through. Progress follows the highest chunk number finished, not how
            // many are done: if chunk 3 of 3 finishes first, 100 is reported and the later 33 and
            // 67 are dropped.
            var lastProgress = 0;
            var progressLock = new Lock();

            runContext = await Enumerable.Range(1, context.ChunkCount)
                                         .RunAsync(async chunkNumber =>
                                         {
                                             // Each chunk gets its own 10-minute limit, linked
                                             // with the whole-download token.
                                             using var chunkCts = new CancellationTokenSource(TimeSpan.FromSeconds(FileDownloadContext.ChunkDownloadTimeout));
                                             using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(token, chunkCts.Token);

                                             await DownloadChunkAsync(context, chunkNumber, linkedCts.Token)
                                                .ConfigureAwait(false);

                                             // For example, chunk 2 of 3 gives 66.67, which rounds
                                             // to 67.
                                             var currentProgress = (int)Math.Round(chunkNumber / (decimal)context.ChunkCount * 100);

                                             lock (progressLock)
                                                 if (currentProgress > lastProgress)
                                                 {
                                                     progress(currentProgress);

                                                     lastProgress = currentProgress;
                                                 }
                                         })
                                         .WithTimeout(TimeSpan.FromSeconds(FileDownloadContext.ChunkDownloadTimeout), 3)
                                         .WithMaxThreadCount(FileDownloadContext.MaxThreadCount)
                                         .WithCancellation(token) //NOTE: Critical to ensure proper cancellation
                                         .Throw();


            // FileMode.Create truncates any existing target before the chunks are written into it.
            await using (var mergedFileStream = new FileStream(targetFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // Names are five-digit and zero-padded, so ordering by name matches chunk order:
                // 00002 comes before 00010.
                var chunkFiles = Directory.EnumerateFiles(context.DownloadDir.FullName)
                                          .OrderBy(Path.GetFileName)
                                          .ToList();
                if (chunkFiles.Count is 0)
                    throw new Exception($"No chunks downloaded for: {url}");

                foreach (var chunkFile in chunkFiles)
                {
                    await using var chunkFs = File.OpenRead(chunkFile);

                    await chunkFs.CopyToAsync(mergedFileStream, token)
                                 .ConfigureAwait(false);
                }
            }

            WpfLogger.TrackSucess(nameof(ChunkedDownloader), $"Downloaded: {Path.GetFileName(url)}");

            // The chunk directory is removed only after a successful merge, so the chunks of a
            // failed run stay for the next attempt.
            context.DownloadDir.EnsureDelete();
        }
        catch (Exception ex) when (ex is Error || ex.IsTransitional())
        {
            // Failures that are Error or transitional are logged with the chunk counts and
            // rethrown, and the target file is left in place. runContext is null if the failure
            // came before or during the parallel run, so the counts are then empty.
            WpfLogger.Log(new Error($"Download of {Path.GetFileName(url)} failed: ChunkCount:{context.ChunkCount} " +
                                    $"TotalCompleted {runContext?.TotalCompleted}, TotalFailed {runContext?.TotalFailed}",
                                    ex));
            
            throw;
        }
        catch (Exception ex)
        {
            // Any other failure removes the partly written target file before rethrowing.
            WpfLogger.Log(ex);

            if (File.Exists(targetFile))
                File.Delete(targetFile);

            throw;
        }
    }

    async Task DownloadChunkAsync(FileDownloadContext context, int chunkNumber, CancellationToken cancellationToken)
    {
        // The chunk number is formatted with five digits, so 7 becomes "00007".
        var chunkPath = Path.Combine(context.DownloadDir.FullName, $"{chunkNumber:00000}");

        try
        {
            // The chunk file is created only after the whole range is in memory, and both catch
            // blocks delete it on failure, so an existing file is taken as a finished chunk.
            if (File.Exists(chunkPath))
                return;

            var request = new HttpRequestMessage(HttpMethod.Get, context.FileUrl);
            ApplyHeaders(request.Headers, context.Headers);

            // The byte range is inclusive. Chunk 1 is 0–511,999. In a 1,200,000-byte file, chunk 3
            // starts at 1,024,000 and its end is capped at 1,199,999. The checked arithmetic
            // throws OverflowException instead of wrapping.
            var start = checked((chunkNumber - 1) * FileDownloadContext.ChunkSize);
            var end = checked(Math.Min(start + FileDownloadContext.ChunkSize - 1, context.FileSize - 1));

            request.Headers.Range = new RangeHeaderValue(start, end);

            using var response = await context.HttpClient.SendAsync(request, cancellationToken)
                                                          .ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            // A server that ignores the range answers with the whole file, which must not be
            // merged as one chunk of many.
            if (response.StatusCode != System.Net.HttpStatusCode.PartialContent && context.ChunkCount > 1)
                throw new InvalidOperationException($"Range request not answered with partial content: chunk {chunkNumber} of {Path.GetFileName(context.FileUrl.AbsoluteUri)}");

            //NOTE: Read the chunk into memory first
            await using var chunkStream = new MemoryStream(checked((int)(end - start + 1)));
            
            await response.Content.CopyToAsync(chunkStream, cancellationToken)
                                  .ConfigureAwait(false);

            //NOTE: Save to disk only after successful download
            await using var chunkFileStream = File.Create(chunkPath);
            
            // The memory stream has to be rewound after it is filled, or the copy to disk would
            // write nothing.
            chunkStream.Position = 0;
            
            await chunkStream.CopyToAsync(chunkFileStream, cancellationToken)
                             .ConfigureAwait(false);

            await chunkStream.FlushAsync(cancellationToken);
            await chunkFileStream.FlushAsync(cancellationToken);

            // The logged size is the length of the written file.
            WpfLogger.TrackSucess(nameof(ChunkedDownloader), $"Downloaded chunk of {Path.GetFileName(context.FileUrl.AbsoluteUri)}: {chunkNumber} with size: {chunkFileStream.Length}");
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException || ex.IsTransitional())
        {
            // IO, access and transitional failures are wrapped in Error. The outer catch then logs
            // them with the counts and does not delete the target.
            if (File.Exists(chunkPath))
                File.Delete(chunkPath);
            throw new Error($"Write access to chunk failed: chunk {chunkNumber} of {Path.GetFileName(context.FileUrl.AbsoluteUri)}", ex);
        }
        catch (Exception ex)
        {
            // Other failures are logged here and again by DownloadFile, and the partial chunk is
            // removed so it is not taken as finished later.
            WpfLogger.Log(new Exception($"Error downloading chunk: {Path.GetFileName(context.FileUrl.AbsoluteUri)}", ex), ("chunkNumber", chunkNumber.ToString()), ("chunkPath", Path.GetFileName(context.FileUrl.AbsoluteUri)));

            if (File.Exists(chunkPath))
                File.Delete(chunkPath);

            throw;
        }
    }


    /// <summary>
    /// On the network path, timeoutSeconds covers both sending and reading the body. For file URLs,
    /// the headers and the timeout are not used.
    /// </summary>
    public async Task<byte[]> DownloadBytes(string url, IDictionary<string, string> headers = null, double timeoutSeconds = 600)
    {
        if (IsFileScheme(url))
        {
            var filePath = new Uri(url).GetFilePathFromUrl();

            return await File.ReadAllBytesAsync(filePath)
                             .ConfigureAwait(false);
        }

        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        ApplyHeaders(request.Headers, headers);

        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds));
        using var response = await _httpClient.SendAsync(request, cts.Token);
        response.EnsureSuccessStatusCode();

        return await response.Content.ReadAsByteArrayAsync(cts.Token);
    }

    /// <summary>
    /// Works like DownloadBytes but decodes the body as text.
    /// </summary>
    public async Task<string> DownloadString(string url, IDictionary<string, string> headers = null, double timeoutSeconds = 600)
    {
        if (IsFileScheme(url))
        {
            var filePath = new Uri(url).GetFilePathFromUrl();

            return await File.ReadAllTextAsync(filePath)
                             .ConfigureAwait(false);
        }

        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        ApplyHeaders(request.Headers, headers);

        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds));
        using var response = await _httpClient.SendAsync(request, cts.Token);
        response.EnsureSuccessStatusCode();

        return await response.Content.ReadAsStringAsync(cts.Token);
    }

    /// <summary>
    /// Authorization and Accept are parsed into typed headers, and Parse throws on malformed
    /// values. Accept values are added to any already present. Other headers are added without
    /// validation.
    /// </summary>
    static void ApplyHeaders(HttpRequestHeaders target, IDictionary<string, string> headers)
    {
        if (headers is null)
            return;

        foreach (var header in headers)
            if (header.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase))
                target.Authorization = AuthenticationHeaderValue.Parse(header.Value);
            else if (header.Key.Equals("Accept", StringComparison.OrdinalIgnoreCase))
                target.Accept.Add(MediaTypeWithQualityHeaderValue.Parse(header.Value));
            else
                target.TryAddWithoutValidation(header.Key, header.Value);
    }

    static bool IsFileScheme(string url) => url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("file:", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Copies the file in 80 KiB blocks and reports percentages as they rise.
    /// </summary>
    static async Task DownloadFromFileSystem(string url, string targetFile, Action<int> progress, CancellationToken cancellationToken)
    {
        var filePath = new Uri(url).GetFilePathFromUrl();

        if (!File.Exists(filePath))
            throw new FileNotFoundException($"File not found: {filePath}", filePath);

        // Progress may be null on this path.
        progress?.Invoke(0);

        // A target given as a bare file name has no directory part, so nothing is created.
        var targetDir = Path.GetDirectoryName(targetFile);

        if (!string.IsNullOrEmpty(targetDir) && !Directory.Exists(targetDir))
            Directory.CreateDirectory(targetDir);

        await using var sourceStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 81920, true);
        await using var targetStream = new FileStream(targetFile, FileMode.Create, FileAccess.Write, FileShare.None, 81920, true);

        var buffer = new byte[81920];
        var totalBytes = sourceStream.Length;
        long totalRead = 0;
        var lastProgress = 0;

        int bytesRead;

        while ((bytesRead = await sourceStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
        {
            await targetStream.WriteAsync(buffer, 0, bytesRead, cancellationToken).ConfigureAwait(false);

            totalRead += bytesRead;

            // An empty source ends the loop on the first read, so division by a zero totalBytes
            // never happens.
            var currentProgress = (int)Math.Round(totalRead / (decimal)totalBytes * 100);

            if (currentProgress > lastProgress)
            {
                progress?.Invoke(currentProgress);

                lastProgress = currentProgress;
            }
        }

        await targetStream.FlushAsync(cancellationToken).ConfigureAwait(false);

        // 100 is reported at the end even if it was already sent, and also for an empty file.
        progress?.Invoke(100);

        WpfLogger.TrackSucess(nameof(ChunkedDownloader), $"Copied from local file system: {Path.GetFileName(filePath)}");
    }

    /// <summary>
    /// Releases the shared client. Requests made after this are not supported.
    /// </summary>
    public void Dispose() => _httpClient?.Dispose();
}
