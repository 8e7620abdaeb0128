/*
 * Contract for a disposable QuestPDF document that can be delivered in several ways. It can be
 * written to a file path or a stream, exported with a success flag, rendered to page images, or
 * written as XPS.
 */
using System.Threading.Tasks;
using QuestPDF.Infrastructure;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

using System.Collections.Generic;
using System;
using System.IO;
using System.Threading;

public interface IPdfBuilder : IDocument, IDisposable
{
    void Export(Uri filePath, CancellationToken token);

    Task Export(Stream stream, CancellationToken token);

    bool Export(CancellationToken token);

    byte[] GetImage();

    IAsyncEnumerable<byte[]> GetImages(CancellationToken token);

    Task GetXps(Stream stream, CancellationToken token);
}
