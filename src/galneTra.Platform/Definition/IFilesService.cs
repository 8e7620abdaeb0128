/*
 * Declares a file-storage service contract whose abstract members grant permissions, transfer,
 * save from a stream or a URL, delete, look up folders and move entries. Its default interface
 * methods work on an entity instead of a folder id. Each one calls GetFolder(entity, token), which
 * turns the entity's kind and id into the abstract GetFolder(string, long?, token) call, then
 * passes the returned folder's Id to the matching abstract Save or Move overload.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Platform.ViewModels.Security.Privileges.Forms;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Definition;

public interface IFilesService
{
    Task<IActionResult> GrantPermission(PermissionCreateForm permission, CancellationToken token);
    
    Task<IActionResult> GrantPermission(MembershipCreateForm membershipForm, long? fileEntryId,
        CancellationToken token);

    Task<IActionResult> Transfer(long? fileEntryId, long? organizationId, CancellationToken token);

   
    Task<FileEntry> Save(PermissionCreateForm context, long? folderId, Stream stream, string name,
        CancellationToken token);

    Task<FileEntry> Save(long? folderId, Stream stream, string name, CancellationToken token);

    Task<FileEntry> Save(PermissionCreateForm context, long? folderId, Uri url, string name, CancellationToken token);

    Task<FileEntry> Save(long? folderId, Uri url, string name, CancellationToken token);

    Task<IActionResult> Delete(long? id, CancellationToken token);

    Task<FileEntry> GetFolder(string entity, long? entityId, CancellationToken token);

    Task<IActionResult> Move(Id? fileEntryId, Id? folderId, CancellationToken token);

    /// <summary>
    /// Saves into the entity's own folder. The folder lookup has to finish before Save runs,
    /// because its Id becomes the target folderId.
    /// </summary>
    public async Task<FileEntry> Save(IRootEntity entity, Stream stream, string name, CancellationToken token)
    {
        var folder = await GetFolder(entity, token);

        return await Save(folder.Id, stream, name, token);
    }

    public async Task<FileEntry> Save(IRootEntity entity, Uri url, string name, CancellationToken token)
    {
        var folder = await GetFolder(entity, token);

        return await Save(folder.Id, url, name, token);
    }

    public Task<FileEntry> GetFolder(IRootEntity entity, CancellationToken token)
    {
        // Casting the result of Kind() to string selects the string-keyed overload, so that string
        // and entity.Id identify the folder.
        return GetFolder((string)entity.Kind(), entity.Id, token);
    }

    public async Task<IActionResult> Move(Id? fileEntryId, IRootEntity entity, CancellationToken token)
    {
        // Despite its name, this variable holds the folder entry itself, and only its Id is passed
        // on to the abstract Move.
        var folderId = await GetFolder(entity, token);

        return await Move(fileEntryId, folderId.Id, token);
    }
}
