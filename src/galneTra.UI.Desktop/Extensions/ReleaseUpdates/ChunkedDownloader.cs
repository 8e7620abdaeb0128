/*
 * Downloads a release file in fixed-size byte ranges, then merges the pieces and checks the result
 * against the RELEASES listing beside it. DownloadFile gets the length with a HEAD request and
 * stores it in a FileDownloadContext. DownloadChunkAsync then fetches each numbered range into its
 * own temp file, and chunk files that already exist are reused, so a repeated call resumes earlier
 * work. The chunks are joined in name order into the target, and Sha1Checksum compares length and
 * SHA1 with the Squirrel release entry. One HttpClient from the context serves every request and
 * is disposed in finally blocks.
 */
using System.Net.Http.Headers;
using System.Security.Cryptography;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Telemetry;
using Squirrel;
using Squirrel.Sources;

namespace galneTra.UI.Desktop.Extensions.ReleaseUpdates;

public class ChunkedDownloader : HttpClientFileDownloader
{
    /// <summary>
    /// Builds a new header value from the assembly's product name and version on each access.
    /// </summary>
    public static ProductInfoHeaderValue UserAgent =>
        new(AssemblyHelper.AssemblyProduct, AssemblyHelper.Version.ToString());


    public override async Task DownloadFile(string url, string targetFile, Action<int> progress, string authorization,
        string accept)
    {
        // Stays null if the failure comes before the chunk run, which is why the catch reads it
        // with ?.
        TaskExecutionContext<int> runContext = null!;

        var context = new FileDownloadContext(new Uri(url), new Uri(targetFile),
            CreateHttpClient(authorization, accept));

        try
        {
            using var cancellationTokenSource =
                new CancellationTokenSource(TimeSpan.FromSeconds(context.DownloadTimeout));
            var token = cancellationTokenSource.Token;

            var response = await context.HttpClient
                .SendAsync(new HttpRequestMessage(HttpMethod.Head, url), token)
                .ConfigureAwait(false);

            response.EnsureSuccessStatusCode();

            // A missing Content-Length becomes 0 and is rejected, because ChunkCount and every
            // range depend on a positive size.
            var fileSize = response.Content.Headers.ContentLength ?? 0;
            if (fileSize <= 0)
            {
                throw new Exception($"File size of {url} invalid: {fileSize}");
            }

            // The context is a struct, so this mutates the local variable itself; the returned
            // copy is not needed here.
            context.WithFileSize(fileSize);

            var lastProgress = 0;

            runContext = await Enumerable.Range(1, context.ChunkCount)
                .RunAsync(async chunkNumber =>
                {
                    using var chunkCancellationTokenSource =
                        new CancellationTokenSource(TimeSpan.FromSeconds(context.ChunkDownloadTimeout));
                    // Each chunk stops at whichever comes first: its own 600-second limit or the
                    // 7200-second limit of the whole download.
                    using var linkedChunkCancellationTokenSource =
                        CancellationTokenSource.CreateLinkedTokenSource(token, chunkCancellationTokenSource.Token);

                    await DownloadChunkAsync(context, chunkNumber, linkedChunkCancellationTokenSource.Token)
                        .ConfigureAwait(false);

                    // Example: FileSize 1,024,000 with ChunkSize 512,000 gives 2 chunk lengths, so
                    // chunk 1 reports 50 and chunk 2 reports 100.
                    var prog = (int)Math.Round((decimal)chunkNumber / ((decimal)context.FileSize / context.ChunkSize) *
                                               100);

                    // Never reports less than the value computed for the previous finished chunk,
                    // so chunks finishing out of order do not move progress backwards.
                    progress?.Invoke(Math.Max(lastProgress, prog));
                    lastProgress = prog;
                }, 100)
                .WithTimeout(TimeSpan.FromSeconds(context.ChunkDownloadTimeout), 3)
                .WithMaxThreadCount(context.MaxThreadCount)
                .WithCancellation(token)
                .Throw();

            using (var mergedFileStream = context.TargetFile.Write())
            {
                // Chunk names are zero-padded to five digits, so ordinal name order matches chunk
                // order, with "00010" after "00009".
                foreach (var chunk in Directory.EnumerateFiles(context.DownloadDir.FullName)
                             .OrderBy(e => Path.GetFileName(e))
                             .Select(e => new Uri(e)))
                {
                    await using var chunkFs = chunk.Read();
                    await chunkFs.CopyToAsync(mergedFileStream, cancellationTokenSource.Token).ConfigureAwait(false);
                }
            }

            await Sha1Checksum(context, token);
            // The chunk directory is removed only after verification passes; on failure its chunks
            // stay for a later attempt.
            context.DownloadDir.EnsureDelete();

            Tracky.TrackSucess(nameof(DownloadFile),
                "Downloaded: " + Path.GetFileName(context.FileUrl.AbsoluteUri));
        }
        catch (Exception e) when (e is Error || e.IsTransitional())
        {
            // Errors raised by DownloadChunkAsync and transitional failures keep the target file
            // and log completed and failed counts.
            Loggy.Log(new Error(
                $"Download of {Path.GetFileName(context.FileUrl.AbsoluteUri)} failed: {nameof(context.ChunkCount)}:{context.ChunkCount} TotalCompleted {runContext?.TotalCompleted}, TotalFailed {runContext?.TotalFailed}",
                e));

            throw;
        }
        catch (Exception e)
        {
            Loggy.Log(e);
            // Any other failure removes the partly written target file before rethrowing.
            new Uri(targetFile).Delete();
            throw;
        }
        finally
        {
            context.HttpClient?.Dispose();
        }
    }

    private async Task DownloadChunkAsync(FileDownloadContext context, int chunkNumber,
        CancellationToken cancellationToken)
    {
        // The chunk file path is DownloadDir plus the chunk number padded to five digits, e.g.
        // 00003.
        var chunkUri = new Uri(Path.Combine(context.DownloadDir.FullName, chunkNumber.ToString("00000")));

        try
        {
            if (File.Exists(chunkUri.LocalPath))
            {
                // A file left by an earlier attempt counts as finished, and nothing is requested
                // for it.
                return;
            }

            var request = new HttpRequestMessage(HttpMethod.Get, context.FileUrl);

            var start = (decimal)(chunkNumber - 1) * context.ChunkSize;
            // Example: FileSize 1,200,000, chunk 3 gives start 1,024,000 and end min(1,535,999,
            // 1,199,999) = 1,199,999, so the last chunk is 176,000 bytes.
            var end = Math.Min(start + context.ChunkSize - 1, context.FileSize - 1);

            request.Headers.Range = new RangeHeaderValue((long)start, (long)end);

            var response = await context.HttpClient
                .SendAsync(request, cancellationToken)
                .ConfigureAwait(false);

            response.EnsureSuccessStatusCode();

            // The whole body is buffered before the chunk file is created, so a network failure
            // leaves no file on disk.
            await using var chunkStream = new MemoryStream((int)(end - start + 1));
            await response.Content.CopyToAsync(chunkStream, cancellationToken).ConfigureAwait(false);

            await using var chunkFileStream = chunkUri.Write();
            chunkStream.Position = 0;
            await chunkStream.CopyToAsync(chunkFileStream, cancellationToken).ConfigureAwait(false);
            await chunkStream.FlushAsync(cancellationToken);
            await chunkFileStream.FlushAsync(cancellationToken);

            Tracky.TrackSucess(nameof(DownloadChunkAsync),
                $"Downloaded chunk of {Path.GetFileName(context.FileUrl.AbsoluteUri)}: {chunkNumber} with total size: {chunkFileStream.Length}");
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException || e.IsTransitional())
        {
            chunkUri.Delete();
            // Wrapping in Error lets DownloadFile's first catch handle the failure without
            // deleting the target.
            throw new Error($"Write access to chunk {chunkNumber} of {Path.GetFileName(context.FileUrl.AbsoluteUri)} failed", e);
        }
        catch (Exception e)
        {
            Loggy.Log(new Exception("Error downloading chunk of " + Path.GetFileName(context.FileUrl.AbsoluteUri), e),
                ("chunkNumber", chunkNumber.ToString()), ("chunkUri", Path.GetFileName(context.FileUrl.AbsoluteUri)));
            chunkUri.Delete();
            throw;
        }
    }

    private async Task<string> ComputeHashAsync(string targetFile, CancellationToken cancellationToken)
    {
        // Returns the Base64 MD5 digest of the file, opened with ReadWrite sharing so other open
        // handles do not block it.
        await using var fs = File.Open(targetFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
        var md5 = System.Security.Cryptography.MD5.Create();
        var hash = await md5.ComputeHashAsync(fs, cancellationToken).ConfigureAwait(false);
        return Convert.ToBase64String(hash);
    }

    /// <summary>
    /// Holds the download's fixed limits and derived values; times are in seconds and sizes in
    /// bytes.
    /// </summary>
    public struct FileDownloadContext
    {
        private readonly int _downloadTimeout = 7200;
        private readonly int _chunkDownloadTimeout = 600;
        private readonly decimal _chunkSize = 512000;
        private readonly DirectoryInfo _downloadDir;
        private readonly int _maxThreadCount = 5;
        private long _fileSize;

        public FileDownloadContext(Uri fileUrl, Uri targetFile, HttpClient httpClient)
        {
            FileUrl = fileUrl;
            TargetFile = targetFile;
            HttpClient = httpClient;
            // Chunks go under the temp folder, product name and target file name without
            // extension, so the same target always maps to the same directory, which is created
            // here.
            _downloadDir =
                new DirectoryInfo(Path.GetFullPath(Path.Combine(Path.GetTempPath(), AssemblyHelper.AssemblyProduct,
                    Path.GetFileNameWithoutExtension(targetFile.AbsoluteUri)))).EnsureExist();
        }

        public long FileSize
        {
            readonly get => _fileSize;
            private set => _fileSize = value;
        }

        public Uri FileUrl { get; }

        public Uri TargetFile { get; }

        public HttpClient HttpClient { get; }

        public DirectoryInfo DownloadDir => _downloadDir;

        /// <summary>
        /// Zero until WithFileSize; example: 1,200,000 / 512,000 = 2.34375, rounded up to 3.
        /// </summary>
        public int ChunkCount => (int)Math.Ceiling(FileSize / _chunkSize);

        /// <summary>
        /// Changes only the instance it is called on, so calling it through a copy (for example a
        /// readonly field) would leave the original size at zero.
        /// </summary>
        public FileDownloadContext WithFileSize(long fileSize)
        {
            FileSize = fileSize;
            return this;
        }

        public decimal ChunkSize => _chunkSize;

        public int DownloadTimeout => _downloadTimeout;

        public int ChunkDownloadTimeout => _chunkDownloadTimeout;

        public int MaxThreadCount => _maxThreadCount;
    }

    private async Task Sha1Checksum(FileDownloadContext context, CancellationToken token)
    {
        try
        {
            var mergedFile = new FileInfo(context.TargetFile.LocalPath);
            if (!mergedFile.Exists)
            {
                throw new Exception("Checksummed file doesn't exist: " + mergedFile.FullName);
            }

            // Compares against the HEAD length; a mismatch deletes the merged file but keeps the
            // chunks.
            if (mergedFile.Length != context.FileSize)
            {
                mergedFile.Delete();
                throw new Exception($"File size should be {context.FileSize}, is {mergedFile.Length}");
            }

            // Fetches the RELEASES text from the directory of the file URL and parses it with
            // Squirrel's ReleaseEntry.
            var releases = await DownloadString(Path.Combine(context.FileUrl.DirectoryName().AbsoluteUri, "RELEASES"));
            var entries = ReleaseEntry.ParseReleaseFile(releases);
            var releaseEntry = entries
                .FirstOrDefault(e => e.Filename.Equals(mergedFile.Name, StringComparison.OrdinalIgnoreCase));

            if (releaseEntry is null)
            {
                throw new Exception("RELEASES file doesn't contain entry for: " + mergedFile.Name);
            }

            if (!releaseEntry.Filesize.Equals(mergedFile.Length))
            {
                throw new Exception(
                    $"Downloaded file size doesn't match RELEASES file size, downloaded: {mergedFile.Length}, RELEASES: {releaseEntry.Filesize}");
            }

            using var mergedStream = mergedFile.Read();

            using var sha1 = SHA1.Create();
            var digestBytes = await sha1.ComputeHashAsync(mergedStream, token).ConfigureAwait(false);
            // Formats the digest as hex without dashes; the comparison ignores case, so it matches
            // either case in RELEASES.
            var digest = BitConverter.ToString(digestBytes).Replace("-", string.Empty);

            if (!digest.Equals(releaseEntry.SHA1, StringComparison.OrdinalIgnoreCase))
            {
                mergedFile.Delete();
                // A hash mismatch also clears the chunks, so the next attempt downloads every
                // range again.
                context.DownloadDir.EnsureDelete();
                throw new Exception($"File SHA1 should be {releaseEntry.SHA1}, is {digest}");
            }
        }
        finally
        {
            context.HttpClient?.Dispose();
        }
    }
}
