/*
 * Keeps files as FileEntry rows backed by content in IFilesStorage, and gives organizations access
 * to them through memberships and _authz grants. The Save overloads build on each other: the URL
 * form downloads into a MemoryStream and calls the stream form, and the permission forms call a
 * plain Save and then GrantPermission with the new entry's Id. GetFolder returns an entity's
 * folder, creating a FileEntry folder the first time and writing its id back onto the entity.
 * Delete removes the row before the stored content, and Move only changes ParentId.
 */
using galneTra.Platform.API;
using galneTra.Platform.Definition;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Platform.ViewModels.Security.Privileges.Forms;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Files;

public class FilesService : BaseAPI<FileEntry, FilesService>
  , IFilesService
{
  private readonly ResilientHttpClient _httpClient;

  private readonly IMembershipService _memberships;

  private readonly IFilesStorage _store;

  public FilesService(IFilesStorage store, IMembershipService memberships
    , ResilientHttpClient httpClient, Factory factory) : base(factory)
  {
    _store = store;
    _memberships = memberships;
    _httpClient = httpClient;
  }

  /// <summary>
  /// Creates a membership from the form, then grants it View on the FileEntry in
  /// permission.EntityId. The grantor is the membership of the organization named by
  /// permission.OrganizationId.
  /// </summary>
  public async Task<IActionResult> GrantPermission(PermissionCreateForm permission
    , CancellationToken token)
  {
    ArgumentNullException.ThrowIfNull(permission, nameof(permission));

    var membership = await _memberships.Create(permission.Membership, token);

    return await _authz.Grant(new MembershipContext
    {
      MembershipId = membership.Id,
      GrantorId = await _memberships.MembershipId<Organization>((long?)permission.OrganizationId, token),
      EntityKind = (EntityKind)nameof(FileEntry),
      EntityId = permission.EntityId,
      Action = EntityAction.View
    }, token);
  }

  /// <summary>
  /// Unlike the form overload, the granting organization comes from the file itself. It is looked
  /// up in the database by fileEntryId, not taken from the caller.
  /// </summary>
  public async Task<IActionResult> GrantPermission(MembershipCreateForm membershipForm
    , long? fileEntryId, CancellationToken token)
  {
    ArgumentNullException.ThrowIfNull(fileEntryId, nameof(fileEntryId));
    ArgumentNullException.ThrowIfNull(membershipForm, nameof(membershipForm));

    var organizationId = await EntityKind.Get<FileEntry>().GetOrganizationById
      .Invoke(fileEntryId, _repository.Db(), token);

    // A file with no organization stops here, before any membership is created.
    ArgumentNullException.ThrowIfNull(organizationId, nameof(organizationId));

    var membership = await _memberships.Create(membershipForm, token);

    ArgumentNullException.ThrowIfNull(membership, nameof(membership));

    return await _authz.Grant(new MembershipContext
    {
      GrantorId = await _memberships.MembershipId<Organization>(organizationId, token),
      MembershipId = membership.Id,
      EntityKind = (EntityKind)nameof(FileEntry),
      EntityId = fileEntryId,
      Action = EntityAction.View
    }, token);
  }

  /// <summary>
  /// Gives the file to another organization: the organization that holds it grants the other one write access.
  /// </summary>
  public async Task<IActionResult> Transfer(long? fileEntryId, long? organizationId, CancellationToken token)
  {
    ArgumentNullException.ThrowIfNull(fileEntryId, nameof(fileEntryId));
    ArgumentNullException.ThrowIfNull(organizationId, nameof(organizationId));

    // The grantor is the file's current organization and the grantee is the target organization's
    // own membership. No new membership is created, and the action is Write, not View.
    var ownerId = await EntityKind.Get<FileEntry>().GetOrganizationById
      .Invoke(fileEntryId, _repository.Db(), token);

    ArgumentNullException.ThrowIfNull(ownerId, nameof(ownerId));

    return await _authz.Grant(new MembershipContext
    {
      GrantorId = await _memberships.MembershipId<Organization>(ownerId, token),
      MembershipId = await _memberships.MembershipId<Organization>(organizationId, token),
      EntityKind = (EntityKind)nameof(FileEntry),
      EntityId = fileEntryId,
      Action = EntityAction.Write
    }, token);
  }

  /// <summary>
  /// The entry has to be stored first because the grant needs model.Id. A failed grant is raised by
  /// Throw() after the entry has already been added.
  /// </summary>
  public async Task<FileEntry?> Save(PermissionCreateForm permission, long? folderId
    , Stream stream, string name, CancellationToken token)
  {
    ArgumentNullException.ThrowIfNull(permission, nameof(permission));
    ArgumentNullException.ThrowIfNull(stream, nameof(stream));
    ArgumentNullException.ThrowIfNull(name, nameof(name));

    var model = await Save(folderId, stream, name, token);

    await GrantPermission(permission with
    {
      EntityId = model.Id
    }, token).Throw();

    return model;
  }

  public async Task<FileEntry?> Save(PermissionCreateForm permission, long? folderId
    , Uri url, string name, CancellationToken token)
  {
    // The download, storage and row insert all happen before the grant, as in the stream overload.
    var model = await Save(folderId, url, name, token);

    await GrantPermission(permission with
    {
      EntityId = model.Id
    }, token).Throw();

    return model;
  }

  public async Task<FileEntry?> Save(long? folderId, Stream stream, string name
      , CancellationToken token)
  {
    ArgumentNullException.ThrowIfNull(stream, nameof(stream));
    ArgumentNullException.ThrowIfNull(name, nameof(name));

    // The extension is matched to a FileFormat name without regard to case, for example "a.PDF"
    // gives "PDF". A name without an extension gives an empty string, which does not parse and so
    // raises the error.
    if (!Enum.TryParse(typeof(FileFormat), Path.GetExtension(name).TrimStart('.'), true, out var contentType))
      throw new Standard.Models.Error(string.Format(Lang.File_extension__0__is_not_supported_
        , Path.GetExtension(name)));

    var fileName = _store.Normalize(Path.GetFileName(name));
    // A zero-length stream skips storage entirely. Partition and Number are left empty and the
    // entry's Type becomes Folder. The extension must still parse, because the check above runs
    // first.
    var (partition, number) = stream.Length == 0 ? (string.Empty, string.Empty)
      : await _store.Save(stream, fileName, (FileFormat)contentType!, token);

    var entry = new FileEntry
    {
      ParentId = folderId,
      Number = number,
      Partition = partition,
      Name = fileName,
      Type = stream.Length == 0 ? FileFormat.Folder : (FileFormat)contentType!,
      Size = stream.Length
    };

    // The same repository (and context) as this service's: it is not disposed here, later calls still use it.
    var repository = _repository.Of<FileEntry>();

    await repository.AddAsync(entry, token).Throw();
    _repository.Clear();

    return entry;
  }

  public async Task<FileEntry?> Save(long? folderId, Uri url, string name, CancellationToken token)
  {
    // The whole download is held in memory as one byte array. The stream wrapping it is disposed
    // once the inner Save returns.
    var content = await _httpClient
      .To(url)
      .With(token)
      .DownloadAsync(url);

    using var stream = new MemoryStream(content);

    return await Save(folderId, stream, name, token);
  }

  /// <summary>
  /// The row is deleted before the stored content. If the database delete fails, its result is
  /// returned and storage is not touched. Partition and Number are read from the entry loaded
  /// beforehand.
  /// </summary>
  public async Task<IActionResult> Delete(long? id, CancellationToken token)
  {
    var entry = await _repository.FirstAsync(id, token);

    var result = await _repository.DeleteAsync(entry.Id, token);

    if (result.IsFailure())
      return result;

    return await _store.Delete(entry.Partition, entry.Number, token);
  }

  public async Task<FileEntry?> GetFolder(string entity, long? entityId, CancellationToken token)
  {
    try
    {
      ArgumentException.ThrowIfNullOrWhiteSpace(entity, nameof(entity));

      ArgumentNullException.ThrowIfNull(entityId, nameof(entityId));

      // A missing entity gives a null dbEntry and therefore an ArgumentNullException. The catch
      // below lets that through unchanged.
      var dbEntry = await _repository.FirstOrDefaultAsync((EntityKind)entity!, entityId, token);
      ArgumentNullException.ThrowIfNull(dbEntry, nameof(dbEntry));

      // A student's or a staff member's files are kept in their account's folder.
      if (dbEntry is not IHaveFolder && dbEntry is Standard.Models.Definition.IHaveAccount user)
        dbEntry = await _repository.FirstOrDefaultAsync((EntityKind)nameof(Account), user.AccountId, token);

      // When neither the entity nor its account has a folder, the ArgumentException reaches the
      // caller unwrapped.
      var folderEntry = dbEntry as IHaveFolder ?? throw new ArgumentException($"Entity {entity} is not IHaveFolder");
      // Once FolderId is set, every later call returns the same folder instead of creating another
      // one.
      if (folderEntry.FolderId != null)
        return await _repository.FirstAsync(folderEntry.FolderId, token);

      ArgumentNullException.ThrowIfNull(folderEntry, nameof(folderEntry));

      var describe = dbEntry.Define();

      // Without a definition, the folder is named after the entity kind string, for example
      // "Student", and has no description.
      var (name, description) = describe is null
        ? (entity, string.Empty) : await describe.Describe(dbEntry, _repository.Db(), token);

      //Creating folder
      var folder = new FileEntry
      {
        Name = name,
        Description = description,
        Type = FileFormat.Folder,
      };

      await _repository.Of<FileEntry>(true).AddAsync(folder, token).Throw();
      // The folder gets a grant tied to the owning entity's kind and id. The entity written back
      // below may be the account rather than the entity that was asked for.
      await _authz.Grant(folder, dbEntry.Kind(), dbEntry.Id, token).Throw();

      var db = _repository.Db();

      // FolderId is set through the change tracker by property name, so this works for any type
      // implementing IHaveFolder. Marking it modified makes SaveChangesAsync write the column.
      db.Entry(folderEntry).Property("FolderId").CurrentValue = folder.Id;
      db.Entry(folderEntry).Property("FolderId").IsModified = true;

      await db.SaveChangesAsync(token);

      return folder;
    }
    // An unknown entity or id keeps its own exception: 400 (argument) or 404 (not found).
    catch (Exception e) when (e is not ArgumentException and not InvalidOperationException)
    {
      // Any other failure is logged and rethrown as Error, with the entity and id in the message
      // and the original as the inner exception.
      _logger.Error(e);

      throw new Standard.Models.Error(string.Format(Lang.Failed_to_get_folder_for_entity__0__with_ID__1_
        , entity, entityId), e);
    }
  }

  public async Task<IActionResult> Move(Id? fileEntryId, Id? folderId
    , CancellationToken token)
  {
    try
    {
      ArgumentNullException.ThrowIfNull(fileEntryId, nameof(fileEntryId));
      ArgumentNullException.ThrowIfNull(folderId, nameof(folderId));

      var fileEntry = await _repository
        .Of<FileEntry>(true)
        .FirstAsync(fileEntryId, token);

      // Moving an entry to the parent it already has returns Ok without an update.
      if (fileEntry.ParentId == folderId)
        return Ok;

      // No check is made here that folderId refers to a folder, or that it is not the entry
      // itself.
      fileEntry.ParentId = folderId;

      return await _repository
        .Of<FileEntry>(true)
        .UpdateAsync(fileEntry, token);
    }
    catch (Exception e)
    {
      // Unlike GetFolder, every failure, including the null checks and a missing entry, comes back
      // as an error result rather than an exception.
      return Error(e);
    }
  }

}
