using System.IO.Compression;
using Microsoft.AspNetCore.Mvc;
using galneTra.Academics.Reporting.Reports.Bulletins;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.Reporting.Shared.Definition;

/// <summary>
/// Packs named report files into one zip download.
/// </summary>
public static class ReportFiles
{
    public static async Task<IActionResult> ToZipFileContentResultAsync(this IEnumerable<(string Name, byte[] Content)> files, string fileName, CancellationToken token)
    {
        using var memory = new MemoryStream();

        using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
        {
            foreach (var (name, content) in files)
            {
                await using var entry = zip.CreateEntry(name).Open();
                await entry.WriteAsync(content, token);
            }
        }

        return new FileContentResult(memory.ToArray(), "application/zip") { FileDownloadName = fileName };
    }
}

/// <summary>
/// Packs one student's report card: the context is added to the builder and the card comes back as a PDF named
/// after the student and the term.
/// </summary>
public static class BulletinFiles
{
    public static async Task<(string Name, byte[] Content)> BuildAndPackAsync(this IBulletinBuilder builder, Id termId, BulletinContext context, CancellationToken token)
    {
        using var pdf = new MemoryStream();
        await builder.Add(context).Export(pdf, token);
        return ($"{context.Student?.FullName} - {termId}.pdf", pdf.ToArray());
    }
}

/// <summary>
/// Data needed to build a report is missing or inconsistent.
/// </summary>
public class IntegrityException(string message, int code, string entity, string? name) : Exception(message)
{
    public int Code { get; } = code;
    public string Entity { get; } = entity;
    public string? Name { get; } = name;
}
