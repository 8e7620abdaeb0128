/*
 * Copies the wrapped stream to the request in buffer-sized chunks and reports the running byte
 * count after each write; the total is known only when the source can seek, otherwise -1 is
 * reported.
 */
using System.Net;
using galneTra.Platform.Standard.Constructs.Data;

namespace galneTra.Platform.Standard.Http;

/// <summary>
/// Stream content that reports the bytes sent so far while it uploads.
/// </summary>
public class ProgressableStreamContent(Stream content, IProgress<UploadProgress>? progress, int bufferSize = 81920) : HttpContent
{
    protected override async Task SerializeToStreamAsync(Stream stream, TransportContext? context)
    {
        var buffer = new byte[bufferSize];
        var size = content.CanSeek ? content.Length : -1;
        var uploaded = 0;
        int read;
        // With the default buffer, a 200,000-byte source reports 81920, 163840, then 200000.
        while ((read = await content.ReadAsync(buffer)) > 0)
        {
            await stream.WriteAsync(buffer.AsMemory(0, read));
            uploaded += read;
            progress?.Report(new UploadProgress(uploaded, size));
        }
    }

    protected override bool TryComputeLength(out long length)
    {
        length = content.CanSeek ? content.Length : -1;
        return content.CanSeek;
    }
}
