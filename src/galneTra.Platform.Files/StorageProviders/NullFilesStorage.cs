/*
 * Implements the file storage contract as a backend that keeps nothing: each operation returns an
 * empty, null, false or default result, and Save hands back no key. The class has no fields, so
 * one shared Instance serves every caller, and calls may come in any order. The nested directory
 * and file-info types describe absent content for the members that browse storage in the
 * IFileProvider style.
 */
using galneTra.Platform.Files;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;
using System.Runtime.CompilerServices;

namespace galneTra.Platform.Files.StorageProviders
{
    public class NullFilesStorage : IFilesStorage
    {
        /// <summary>
        /// A single shared object is enough because nothing in the class varies between uses.
        /// </summary>
        public static NullFilesStorage Instance { get; } = new();

        /// <summary>
        /// Null here means there is no file provider to browse at all.
        /// </summary>
        public IFileProvider? Provider() => null;

        /// <summary>
        /// Stream.Null accepts writes and discards them, so code that fills a newly created file
        /// runs without error but no data is kept.
        /// </summary>
        public Stream Create(
            string partition,
            string number,
            CancellationToken cancellationToken = default) => Stream.Null;

        public IAsyncEnumerable<FileEntry> GetFiles(
            string partition,
            int skip,
            int take,
            CancellationToken cancellationToken)
            => AsyncEnumerable.Empty<FileEntry>();

        public Task<IActionResult?> DeleteDirectory(
            string partition,
            CancellationToken cancellationToken = default)
            => Task.FromResult<IActionResult?>(null);

        public Task<Stream?> Get(
            string partition,
            string number,
            CancellationToken cancellationToken = default)
            => Task.FromResult<Stream?>(null);

        public Task<Uri?> Link(
            string partition,
            string number,
            CancellationToken cancellationToken)
            => Task.FromResult<Uri?>(null);

        public Task<IActionResult> File(
            FileEntry fileEntry,
            CancellationToken cancellationToken)
            => Task.FromResult<IActionResult>(null!);

        public Task<FileEntry?> Info(string partition, string number)
            => Task.FromResult<FileEntry?>(null);

        /// <summary>
        /// This is false for any key, which matches Get and Info never finding a file.
        /// </summary>
        public Task<bool> Exists(
            string partition,
            string number,
            CancellationToken cancellationToken = default)
            => Task.FromResult(false);

        /// <summary>
        /// Both parts of the returned key are null, so a caller gets no partition and number to
        /// fetch the saved file by later.
        /// </summary>
        public Task<(string? Partition, string? Number)>
            Save(
               Stream stream,
               string fileName,
               FileFormat contentType,
               CancellationToken cancellationToken) => Task.FromResult((
                (string?)null,
                (string?)null));

        public Task<IActionResult?> Delete(
            string partition,
            string number,
            CancellationToken cancellationToken = default)
            => Task.FromResult<IActionResult?>(null);

        /// <summary>
        /// The shared empty contents report Exists as false and enumerate nothing.
        /// </summary>
        public IDirectoryContents GetDirectoryContents(string subpath)
            => NullDirectoryContents.Instance;

        public IFileInfo GetFileInfo(string subpath)
            => NullFileInfo.Instance;

        /// <summary>
        /// NullChangeToken.Singleton never signals a change, so watchers receive no callbacks.
        /// </summary>
        public IChangeToken Watch(string filter)
            => NullChangeToken.Singleton;

        /// <summary>
        /// There is nothing to release, so this completes at once.
        /// </summary>
        public ValueTask DisposeAsync()
            => default;

        public async void Dispose()
            => await DisposeAsync();

        private class NullDirectoryContents : IDirectoryContents
        {
            public static NullDirectoryContents Instance { get; } = new();
            public bool Exists => false;
            public IEnumerator<IFileInfo> GetEnumerator()
                => Enumerable.Empty<IFileInfo>().GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        private class NullFileInfo : IFileInfo
        {
            public static NullFileInfo Instance { get; } = new();
            public bool Exists => false;
            /// <summary>
            /// A length of 0 and a minimum LastModified describe a file that is not there.
            /// </summary>
            public long Length => 0;
            public string? PhysicalPath => null;
            public string? Name => null;
            public DateTimeOffset LastModified => DateTimeOffset.MinValue;
            public bool IsDirectory => false;

            /// <summary>
            /// Reading this stream yields zero bytes.
            /// </summary>
            public Stream CreateReadStream() => Stream.Null;
        }
    }
}
