/*
 * Stores files on the local disk through a physical file provider rooted at one folder, with each
 * file addressed by a partition (a folder path) and a number (the file name). Save picks a fresh
 * number, and Create opens the output stream, making any missing folders on the way. Get, Info,
 * Exists, Link, File and Delete all find the file through the private File lookup, so they resolve
 * a partition and number the same way Create does. The IFileProvider-style members hand the
 * wrapped provider straight to callers.
 */
using galneTra.Platform.Models;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

namespace galneTra.Platform.Files.StorageProviders;

public class LocalFilesStorage : Standard.Constructs.API.BaseAPI,
	IFilesStorage
{
	/// <summary>
	/// Only the provider's Root is used to build physical paths; every lookup goes through this
	/// provider.
	/// </summary>
	private readonly PhysicalFileProvider _fileProvider;
	public LocalFilesStorage(PhysicalFileProvider fileProvider,
		Factory factory) : base(factory)
	{
		_fileProvider = fileProvider;
	}

	private string Partition => _fileProvider.Root;

	private IFileInfo File(string partition, string number)
	{
		// The partition is the root itself, as Save stores it, or a folder under it.
		return _fileProvider.GetFileInfo(Path.GetRelativePath(Partition, Path.Combine(Partition, partition ?? string.Empty, number ?? string.Empty)));
	}
	public IFileProvider Provider()
	{
		return _fileProvider;
	}
	public Stream Create(string partition, string number, CancellationToken cancellationToken = default)
	{
		// The lookup resolves the number inside the partition, so the existence check covers the
		// file that is created.
		var file = File(partition, number);
		try
		{
			if(!file.Exists)
			{
				// Create fails with CreateNew-style semantics here only by the Exists check above;
				// File.Create itself would truncate an existing file.
				return System.IO.File.Create(Path.Combine(Partition, partition, number));
			}
			else
			{
				// This is caught by the general handler below, so a file that already exists is
				// logged and ends as Stream.Null.
				throw new NotSupportedException($"File {Path.Combine(partition, number)} already exist.");
			}
		}
		catch (DirectoryNotFoundException)
		{
			// The missing parent folder is created, then Create runs again with that absolute
			// folder as partition; Path.Combine drops the root before an absolute segment, so the
			// retry targets the same file.
			var path = Path.GetDirectoryName(file.PhysicalPath);
			if(path != null)
				Directory.CreateDirectory(path);
			return Create(path, number, cancellationToken);
		}
		catch (Exception e)
		{
			_logger.LogError(e, $"Error trying to create file: {partition} {number}");
		}
		// Stream.Null is the failure signal Save checks for.
		return Stream.Null;
	}
	public async IAsyncEnumerable<FileEntry> GetFiles(string partition, int skip, int take, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
	{
		// Yields once so the method is truly asynchronous before the synchronous directory scan.
		await Task.Yield();
		var directoryContents = _fileProvider.GetDirectoryContents(partition);
		// Paging is applied after sorting newest first, so skip 10 and take 5 return the 11th to
		// 15th most recently modified files.
		foreach (var file in directoryContents
			.Where(e => !e.IsDirectory)
			.OrderByDescending(e => e.LastModified)
			.Skip(skip).Take(take))
		{
			cancellationToken.ThrowIfCancellationRequested();
			if(file.Exists)
				yield return new FileEntry
				{
					Name = file.Name,
					Partition = Partition,
					EditedOn = file.LastModified.UtcDateTime,
					Size = file.Length,
				};
		}
	}
	public async Task<IActionResult> DeleteDirectory(string partition, CancellationToken cancellation = default)
	{
		try
		{
			// Only files directly in the partition are removed; subfolders and the folder itself
			// stay.
			var files = _fileProvider.GetDirectoryContents(partition)
				.Where(e => !e.IsDirectory);
			foreach (var file in files)
			{
				try
				{
					if (file.PhysicalPath != null)
					{
						System.IO.File.Delete(file.PhysicalPath);
					}
				}
				catch (Exception e)
				{
					// A file that cannot be deleted is logged and skipped, so the loop goes on and
					// the result is still Ok.
					_logger.LogDebug(e, $"Error trying to delete file: {partition}.",
						partition, file.PhysicalPath);
				}
			}
			return Ok;
		}
		catch (Exception e)
		{
			_logger.LogDebug(e, "Error trying to delete file: {Path}.", partition);
			return Error(e);
		}
	}

	public Task<Stream?> Get(string partition, string number, CancellationToken cancellationToken = default)
	{
		try
		{
			return Task.FromResult<Stream?>(File(partition, number).CreateReadStream());
		}
		catch (IOException ex) when(ex is FileNotFoundException or DirectoryNotFoundException)
		{
			// A missing file or folder gives null; other IO errors reach the caller.
			return Task.FromResult(default(Stream));
		}
	}
	public async Task<Uri?> Link(string partition, string number, CancellationToken cancellationToken)
	{
		var fileEntry = await Info(partition, number);
		return fileEntry.Uri();
	}
	public async Task<IActionResult> File(FileEntry fileEntry, CancellationToken cancellationToken)
	{
		var file = await Info(fileEntry.Partition, fileEntry.Number);
		if (file == null)
		{
			// The file must exist on disk before a result is built.
			return NotFound;
		}
		var display = fileEntry.Type.GetDisplay();
		// The path itself: on Linux a rooted path makes a relative Uri, which has no LocalPath.
		return new PhysicalFileResult(Path.Combine(fileEntry.Partition, fileEntry.Number),
			display?.GetGroupName() ?? throw new ArgumentNullException("GroupName"))
		{
			FileDownloadName = fileEntry.Name ??  fileEntry.Number,
			LastModified = file.EditedOn,
		};
	}

	public Task<FileEntry?> Info(string partition, string number)
	{
		var file = File(partition, number);
		if(!file.Exists)
			return Task.FromResult(default(FileEntry));
		return Task.FromResult<FileEntry?>(new FileEntry
		{
			Partition = partition,
			Number = number.ToString(),
			EditedOn = file.LastModified.UtcDateTime,
			Size = file.Length
		});
	}

	public Task<bool> Exists(string partition, string number, CancellationToken cancellationToken = default)
	{
		return Task.FromResult(File(partition, number).Exists);
	}
	public async Task<(string Partition, string Number)> Save(Stream stream, string fileName, FileFormat fileFormat, CancellationToken cancellationToken)
	{
		try
		{
			// The "N" format gives 32 hex digits with no dashes, so the number is a plain file
			// name.
			var number = Guid.NewGuid().ToString("N");
			await using var outStream = Create(_fileProvider.Root, number, cancellationToken);
			if (outStream == Stream.Null)
				return default;
			await stream.CopyToAsync(outStream, cancellationToken);
			await outStream.FlushAsync(cancellationToken);
			return (_fileProvider.Root, number);
		}
		catch (Exception ex)
		{
			_logger.LogError(ex, "Error trying to save file");
			// After logging, the exception still reaches the caller.
			throw;
		}
	}
	public async Task<IActionResult> Delete(string partition, string number, CancellationToken cancellationToken = default)
	{
		var file = File(partition, number);
		try
		{
			// A file that is already gone is not an error: the result is Ok.
			if (file.Exists)
			{
				if (file.PhysicalPath != null)
				{
					System.IO.File.Delete(file.PhysicalPath);
				}
			}
		}
		catch (Exception ex) when (ex is FileNotFoundException or DirectoryNotFoundException)
		{
			_logger.LogDebug(ex, $"Error trying to delete file: {partition} {number}.");
			return Error(ex.Message);
		}
		return Ok;
	}

	public IDirectoryContents GetDirectoryContents(string subpath)
	{
		return _fileProvider.GetDirectoryContents(subpath);
	}

	public IFileInfo GetFileInfo(string subpath)
	{
		return _fileProvider.GetFileInfo(subpath);
	}

	public IChangeToken Watch(string filter)
	{
		return _fileProvider.Watch(filter);
	}

	/// <summary>
	/// Nothing is released here; the wrapped provider is not disposed by this class.
	/// </summary>
	public ValueTask DisposeAsync()
	{
		return default;
	}
	public async void Dispose()
	{
		await DisposeAsync();
	}
}
