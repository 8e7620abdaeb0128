/*
 * Points to a local storage directory, which is created on first request from the connection
 * settings' store, the machine session id and the optional partition.
 */
using galneTra.Platform.Standard.Constructs.Algo;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Settings;

public record LocalStorageSetting : ICanBeEnabled
{
    #region Private

    private string? _directory;

    #endregion

    #region Public

    public string? Partition { get; set; }

    /// <summary>
    /// Becomes true after the first CreateDirectory call even without a Partition, because the
    /// resolved path is kept in _directory.
    /// </summary>
    public bool IsEnabled => _directory.NotEmpty() || Partition.NotEmpty();

    public DirectoryInfo CreateDirectory(ConnectionStringsSetting connectionStringsSetting)
    {
        if (_directory.NotEmpty())
            return new DirectoryInfo(_directory);

        _directory = FilesHelper
            .EnsureExist(FilesHelper
                .Directory(connectionStringsSetting.Store, MachineIdentifier.SessionId, Partition))
            .FullName;

        return new DirectoryInfo(_directory);
    }

    #endregion
}
