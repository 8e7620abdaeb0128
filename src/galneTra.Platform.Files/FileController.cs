/*
 * Serves file attachments tied to an entity over HTTP: upload into the entity's folder, download
 * with cache validation, list a folder's entries and delete. The folder or entry is resolved
 * through the files service, and the caller's read or write right is checked before content is
 * saved, returned, listed or removed. The storage component streams the bytes back on download.
 * Upload also grants the uploader a read right and sends a created notification. The three
 * services come from the factory once, in the constructor, and are shared by all actions.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Net.Http.Headers;
using galneTra.Communication.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Definition;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.ViewModels.Shared.Files;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.FileProviders;

namespace galneTra.Platform.Files;

public class FileController : ApiController<FileEntry, FileEntryModel, FileController> {
    readonly IFilesService                          _files;

    readonly galneTra.Communication.Standard.INotificationService _notifications;

    readonly IFilesStorage                          _store;
    public FileController(Factory factory) : base(factory) {
        _notifications  = _factory.New<galneTra.Communication.Standard.INotificationService>();
        _files          = _factory.New<IFilesService>();
        _store          = _factory.New<IFilesStorage>();
    }

    /// <summary>
    /// Posts to the controller's base route, and the request body is capped at 10,048,576 bytes.
    /// </summary>
    [HttpPost, ActionName("")]
#pragma warning disable CS8893
    [RequestSizeLimit(10048576)]
#pragma warning restore CS8893
    public async Task<IActionResult> Upload(
        IFormFile file,
        [FromQuery] string entity,
        [FromQueryCase("entityId")]Id? entityId,
        CancellationToken token)
        {
        // A missing file gets a localized message result, while a missing entity name or id throws
        // instead.
        if(file is null) return Result(Lang.File_is_not_found_);
        ArgumentException.ThrowIfNullOrWhiteSpace(entity);
        ArgumentNullException.ThrowIfNull(entityId);
        var folder = await _files.GetFolder(entity, entityId, token);
        // The write check runs before the upload stream is opened, so nothing is saved for a
        // caller without write right.
        await EnsureCanWrite(folder);
        await using var readStream = file.OpenReadStream();
        var item = await _files.Save(folder!.Id, readStream, file.FileName, token);
        // The list shows the files its reader holds a read right on: the uploader gets one on the file.
        await _authz.Grant(item, _account.Id, EntityAction.Read, token).Throw();
        await _notifications.Created(item, token);
        return CreatedAt(item.Id);
    }

    [ResponseCache(Duration=int.MaxValue, Location=ResponseCacheLocation.Client)]
    public async Task<IActionResult> Get(Id id, CancellationToken token) {
        var fileEntry = await Cached(id);
        if(fileEntry is null) return NotFound;
        await EnsureCanRead(fileEntry);

        // The tag joins the id with the edit time in ticks, so any edit yields a new tag, e.g. id
        // 42 edited at ticks 638000000000000000 gives "42-638000000000000000".
        var etag = $"\"{fileEntry.Id}-{fileEntry.EditedOn.Ticks}\"";

        // Quotes are trimmed on both sides, so a tag sent with or without quotes matches; a weak
        // or multi-tag header does not and falls through.
        if(Request?.Headers.TryGetValue(HeaderNames.IfNoneMatch, out var ifNoneMatch) == true &&
            ifNoneMatch.ToString().Trim('"') == etag.Trim('"')) {
            _httpContext.Response.Headers.ETag = etag;
            return StatusCode(304);
        }

        // Checked only when the tag did not match: an entry last edited at or before the client's
        // date answers 304.
        if(Request?.Headers.TryGetValue(HeaderNames.IfModifiedSince, out var ifModifiedSince) == true &&
            DateTimeOffset.TryParse(ifModifiedSince!, out var modifiedSinceDate) &&
            fileEntry.EditedOn <= modifiedSinceDate.UtcDateTime) {
            _httpContext.Response.Headers.ETag = etag;
            return StatusCode(304);
        }

        if(_httpContext?.Response is not null) {
            _httpContext.Response.Headers.ETag = etag;
            _httpContext.Response.Headers.LastModified = fileEntry.EditedOn.ToString("R");
            // The very long private max-age is kept correct by the validators above, since each
            // edit changes the tag.
            _httpContext.Response.Headers.CacheControl = $"private, max-age={int.MaxValue}";
        }
        return await _store.File(fileEntry, token);
    }

    public async IAsyncEnumerable<FileEntryModel> All(
        [FromQuery] SearchFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // Unless both the entity and its id are given, the sequence ends empty without any check
        // or query.
        if (queryFilter.Entity is not null && queryFilter.EntityId is not null)
        {
            var folder              = await _files.GetFolder(queryFilter.Entity, queryFilter.EntityId, token);
            await EnsureCanRead(folder);
            // Entries are ordered newest first before Skip and Take, so pages stay stable as older
            // files accumulate.
            await foreach(var entry in Query(queryFilter, e => e.ParentId == folder!.Id, e => e.OrderByDescending(v => v.CreatedOn).Skip(queryFilter.Skip).Take(queryFilter.Take)))
            {
                yield return Map<FileEntryModel>(entry);
            }
        }
    }
    public Task<IActionResult> Delete(Id id, CancellationToken token) => DeleteAsync(id, async entry =>
    {
        await EnsureCanWrite(entry);

        var result = await _files.Delete(entry!.Id, token);
        // The cache entry is dropped after the service delete whatever its result, and success
        // answers with the Created result.
        RemoveCache(entry!.Id);
        return result.IsFailure() ? result : Created;
    }, null);
}
