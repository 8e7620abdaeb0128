/*
 * Base for API-exposed reports that render through a PDF builder: a subclass implements
 * GenerateAsync and can use LoadStudentAsync and GetFile to gather data, fill a builder, then call
 * NegotiateStudent or Negotiate for the response. Negotiate picks the output format from the
 * request's format query or Accept header and returns either one PDF stream or a multipart set of
 * page images. When a last-modified time is given it also writes ETag, Cache-Control and
 * Last-Modified headers and may answer 304. The only shared state is the HTTP context accessor
 * taken from the factory at construction, and rendering errors are logged and turned into an error
 * result.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.ViewModels.Hr.Staffs;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Platform.API;
using galneTra.Platform.Files;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using QuestPDF.Fluent;
using Resources = galneTra.Academics.ViewModels.Resources;

namespace galneTra.Academics.Reporting.Shared.Definition;

/// <summary>
/// The defaults declare no entities or countries, the Pdf and Png formats, one default model and
/// seven options.
/// </summary>
public abstract class ReportBase<TBuilder> : BaseAPI<Account, TBuilder>, IReport where TBuilder : class, IPdfBuilder
{
    protected readonly IHttpContextAccessor _httpContextAccessor;

    /// <summary>
    /// The accessor is resolved once here, but HttpContext is read on each call and may be null, in
    /// which case the format falls back to Png and no headers are written.
    /// </summary>
    protected ReportBase(Factory factory) : base(factory) =>
        _httpContextAccessor = factory.New<IHttpContextAccessor>();

    public virtual string Number { get; set; }
    public virtual string Name { get; }
    public virtual string Description { get; }
    public virtual EntityKind[] SupportedEntities => [];
    public virtual Country[] SupportedCountries => [];
    public virtual FileFormat[] SupportedFormats => [FileFormat.Pdf, FileFormat.Png];
    public virtual string[] SupportedModels => [Resources.R.Default];
    /// <summary>
    /// Each entry pairs a localized label with a fixed option key string.
    /// </summary>
    public virtual KeyValue<string, string>[] SupportedOptions =>
    [
        new(Resources.R.Portait_Mode, "use_portait"),
        new(Resources.R.Show_School_Logo, "show_school_logo"),
        new(Resources.R.Show_Student_Photo, "show_student_photo"),
        new(Resources.R.Show_Background_Graphics, "show_background_graphics"),
        new(Resources.R.Show_Footer, "show_footer"),
        new(Resources.R.Show_Qr_Code, "show_qrcode"),
        new(Resources.R.Show_Rank, "show_rank")
    ];

    public abstract Task<IActionResult> GenerateAsync(QueryFilter queryFilter, IProgress<int> progress, CancellationToken token);

    /// <summary>
    /// Loads the student of an account (or the student itself when the id is a student's), its
    /// newest enrollment, the school and the school organization's principal; null when none.
    /// </summary>
    protected async Task<ReportStudent?> LoadStudentAsync(long? accountId, long? studentId, CancellationToken token)
    {
        // The filter matches by account id when one is given or by student id when one is given;
        // with both, either can match and there is no ordering to choose between them. With both
        // null no row matches and null is returned.
        var student = await _repository.Of<Student>()
            .Include(e => e.Account)
            .Include(e => e.School).ThenInclude(e => e!.Organization).ThenInclude(e => e.Principal).ThenInclude(e => e!.Account)
            .FirstOrDefaultAsync(e => (accountId != null && e.AccountId == accountId) || (studentId != null && e.Id == studentId), token);

        if (student is null)
        {
            return null;
        }

        // The newest enrollment is the one with the highest Id, not a date, and a student without
        // enrollments still yields a ReportStudent whose enrollment, group and campaign are null.
        var enrollment = await _repository.Of<Enrollment>()
            .Include(e => e.Group)
            .Include(e => e.Campaign)
            .Where(e => e.StudentId == student.Id)
            .OrderByDescending(e => e.Id)
            .FirstOrDefaultAsync(token);

        // Each related model is mapped only when its entity exists, so every field other than the
        // student and its model may be null.
        return new ReportStudent(student, enrollment,
            _mapper.Map<StudentModel>(student),
            enrollment is null ? null : _mapper.Map<EnrollmentModel>(enrollment),
            enrollment?.Group is null ? null : _mapper.Map<GroupModel>(enrollment.Group),
            enrollment?.Campaign is null ? null : _mapper.Map<CampaignModel>(enrollment.Campaign),
            student.School is null ? null : _mapper.Map<SchoolModel>(student.School),
            student.School?.Organization?.Principal is null ? null : _mapper.Map<StaffModel>(student.School.Organization.Principal));
    }

    /// <summary>
    /// Returns an empty array, never null, when the id is null or not positive, the entry is
    /// missing, no IFilesStorage is registered, storage returns no stream, or anything throws.
    /// </summary>
    protected async Task<byte[]> GetFile(long? logoId, CancellationToken token)
    {
        var bytes = Array.Empty<byte>();

        if (logoId is > 0)
        {
            try
            {
                var logo = await _repository
                    .Of<FileEntry>(true)
                    .FirstOrDefaultAsync(e => e.Id == (long)logoId, token);

                if (logo is not null && _factory.NewOrDefault<IFilesStorage>() is { } storage)
                {
                    // The stream is located by the entry's Partition and Number and is disposed
                    // when the block ends, after its content has been copied into a byte array.
                    await using var stream = await storage.Get(logo.Partition, logo.Number, token);

                    if (stream is not null)
                    {
                        using var ms = new MemoryStream();

                        await stream.CopyToAsync(ms, token);
                        bytes = ms.ToArray();
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        return bytes;
    }

    /// <summary>
    /// Fills a student's document with the student, the newest enrollment, its school, group and campaign, the
    /// principal, the school logo and the request's options, then answers it in the requested format.
    /// </summary>
    protected async Task<IActionResult> NegotiateStudent<TModel, TStudentBuilder>(PdfBuilder<TModel, TStudentBuilder> builder, ReportStudent data, CancellationToken token)
        where TStudentBuilder : class
    {
        // Student, enrollment and principal are passed even when null, while school, group and
        // campaign are passed only when present.
        builder.With(data.Student);
        builder.With(data.Enrollment);
        if (data.School is not null) builder.With(data.School);
        if (data.Group is not null) builder.With(data.Group);
        if (data.Campaign is not null) builder.With(data.Campaign);
        builder.With(data.Principal);
        // The logo id comes from the student entity's school, so a student with no school passes
        // an empty array.
        builder.With(await GetFile(data.Entity.School?.LogoId, token));
        // Options are read from the current request's query string; with no HttpContext, null is
        // passed.
        builder.SetOption(_httpContextAccessor.HttpContext?.Request.Query);

        return Negotiate(builder);
    }

    protected IActionResult Negotiate(IPdfBuilder builder, DateTimeOffset? lastModified = null)
    {
        try
        {
            var request = _httpContextAccessor.HttpContext?.Request;
            var format = GetFormat(request);

            if (format == FileFormat.Pdf)
            {
                // The same stream is read for the ETag and then returned; a stream that is not a
                // MemoryStream is replaced by a copy of its bytes so the returned body is complete.
                Stream stream = builder.Stream();

                if (lastModified.HasValue)
                {
                    // we need bytes only to compute ETag
                    var bytes = stream as MemoryStream is { } ms ? ms.ToArray() : ReadAllBytes(stream);

                    // Only a stream that is not a MemoryStream is swapped, because ToArray already
                    // reads a MemoryStream's whole buffer whatever its position.
                    if (stream is not MemoryStream)
                    {
                        stream.Dispose();
                        stream = new MemoryStream(bytes);
                    }

                    // Example: SHA-256 gives 32 bytes, which encode to 44 base64 characters, so
                    // the tag is 46 characters with its quotes.
                    var etag = ComputeETag(bytes);

                    // Headers are set before the 304 check, so a 304 answer also carries the ETag
                    // and Last-Modified.
                    SetCachingHeaders(request, etag, lastModified.Value);

                    if (IsNotModified(request, etag, lastModified.Value))
                    {
                        stream.Dispose();
                        return new StatusCodeResult(StatusCodes.Status304NotModified);
                    }
                }

                // Without lastModified the builder's stream is returned as produced, with no
                // caching headers.
                return new FileStreamResult(stream, format.GetMediaType())
                {
                    FileDownloadName = $@"{builder.Name}.pdf"
                };
            }

            // Pages are materialised once so all pages can be hashed and the same list sent.
            var pages = builder.GenerateImages().ToList();

            // build the ETag from the bytes of all pages
            if (lastModified.HasValue && pages.Count > 0)
            {
                // Pages are concatenated in order before hashing, so reordering pages changes the
                // tag; with zero pages no tag or headers are set.
                var etag = ComputeETag(pages.SelectMany(p => p).ToArray());

                SetCachingHeaders(request, etag, lastModified.Value);

                if (IsNotModified(request, etag, lastModified.Value))
                {
                    return new StatusCodeResult(StatusCodes.Status304NotModified);
                }
            }

            // Any format other than Pdf, including a value parsed from the query, is sent as
            // multipart page images.
            return new MultipartResult(pages, format);
        }
        catch (Exception ex)
        {
            // The report Number is logged with the exception, and the caller gets a localized
            // error result instead.
            _logger.LogError(ex, @"Error generating report {ReportNumber}", Number);

            return this.Error(Resources.R.An_error_occurred_while_generating_the_report_);
        }
    }

    /// <summary>
    /// Precedence runs from a format query value parsed case-insensitively (format=pdf gives Pdf),
    /// to an Accept value equal to the PDF media type, to Png; with no request the result is also
    /// Png.
    /// </summary>
    private FileFormat GetFormat(HttpRequest? request)
    {
        if (request is null)
        {
            return FileFormat.Png;
        }

        var formatQuery = request.Query["format"].ToString();

        if (!string.IsNullOrEmpty(formatQuery) &&
            Enum.TryParse(formatQuery, true, out FileFormat parsedFormat))
        {
            return parsedFormat;
        }

        // Each Accept value is compared whole and exactly, so a single value listing several media
        // types does not count.
        if (request.Headers.Accept.Any(acceptValue => acceptValue == FileFormat.Pdf.GetMediaType()))
        {
            return FileFormat.Pdf;
        }

        return FileFormat.Png;
    }

    /// <summary>
    /// Copies from the stream's current position to its end.
    /// </summary>
    private static byte[] ReadAllBytes(Stream stream)
    {
        using var ms = new MemoryStream();

        stream.CopyTo(ms);
        return ms.ToArray();
    }

    // simple deterministic etag: sha256 of bytes, base64 string
    private static string ComputeETag(byte[] bytes)
    {
        var hash = System.Security.Cryptography.SHA256.HashData(bytes);

        // The quotes make a strong entity tag, and identical bytes always give the same tag.
        return "\"" + Convert.ToBase64String(hash) + "\"";
    }

    // if upstream gave us a `*` or matching ETag, return true
    private static bool IsNotModified(HttpRequest? request, string etag, DateTimeOffset lastModified)
    {
        // Without a request nothing can match, so the full body is sent.
        if (request is null)
        {
            return false;
        }

        // Several If-None-Match values are joined with commas here, so Contains sees every listed
        // tag.
        var ifNoneMatch = request.Headers.IfNoneMatch.ToString();

        // When If-None-Match is present it alone decides, and a weak tag such as W/"x" still
        // matches because Contains finds its quoted part.
        if (!string.IsNullOrEmpty(ifNoneMatch))
        {
            // `*` or contains our etag
            return ifNoneMatch == @"*" || ifNoneMatch.Contains(etag, StringComparison.Ordinal);
        }

        // If-Modified-Since is only checked when If-None-Match is absent; it must be in RFC
        // 1123 ("R") form, and any parse failure counts as modified.
        var ifModifiedSince = request.Headers.IfModifiedSince.ToString();

        // The "R" form drops fractions of a second: with a last-modified time of 10:00:00.500 and
        // a header of 10:00:00, since is earlier, so the body is sent again.
        return !string.IsNullOrEmpty(ifModifiedSince) &&
            System.DateTimeOffset.TryParseExact(
                ifModifiedSince, @"R", System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out var since) &&
            since >= lastModified;
    }

    private static void SetCachingHeaders(HttpRequest? request, string etag, DateTimeOffset lastModified)
    {
        var response = request?.HttpContext.Response;

        // Without a response nothing is written.
        if (response is null)
        {
            return;
        }

        response.Headers.ETag = new StringValues(etag);

        // no-cache lets clients store the file but makes them revalidate it with the ETag before
        // each use.
        response.Headers.CacheControl = new StringValues(@"no-cache");

        // Written in RFC 1123 form, the same form IsNotModified parses back from
        // If-Modified-Since.
        response.Headers.LastModified = new StringValues(
            lastModified.ToString(@"R", System.Globalization.CultureInfo.InvariantCulture));
    }
}
