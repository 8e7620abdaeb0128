/*
 * Labels a backup by its creation date and time, formatted in the Lang culture.
 */
using System;
using System.Resources;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Security.Backups;

public record BackupModel : Model
{
    /// <summary>
    /// Recomputed on every read: the sentencized day and date, then Lang.at, then the 24-hour time
    /// from CreatedOn.
    /// </summary>
    public string Name => CreatedOn.ToString("ddd dd MMM yy", Lang.Culture).Sentencize() + ' ' + Lang.at + ' ' + CreatedOn.ToString("HH:mm", Lang.Culture);
    public DateTime CreatedOn { get; set; }
}
