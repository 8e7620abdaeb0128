/*
 * Declares database backup operations in which each backup is addressed by a timestamp. Two static
 * helpers convert between those timestamps and file names. Both helpers share one format, so a
 * time passed to MakeName parses back through MakeDate to the same whole second.
 */
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Standard.Helpers;
using Microsoft.AspNetCore.Mvc;
using System.Globalization;
namespace galneTra.Security.Standard.DataProtection;
public interface IDbBackupCreator
{
	static DateTimeOffset MakeDate(string fileName)
	{
		DateTimeOffset backupTime = DateTimeOffset.UtcNow;
		// The last extension is stripped before parsing. A stem that doesn't match the format
		// falls back to the current UTC time instead of failing.
		if (DateTimeOffset.TryParseExact(Path.GetFileNameWithoutExtension(fileName), _backupFileNameFormat,
					 CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var result))
			backupTime = result;
		return backupTime;
	}

	Task<IActionResult> Create(BackupPolicy policy, CancellationToken token);

	Task<IActionResult> Restore(DateTimeOffset dateTime, CancellationToken token);

	Task<IActionResult> Restore(DateTimeOffset dateTime, Stream fileStream, CancellationToken token);

	Task<IActionResult> Delete(DateTimeOffset dateTime, CancellationToken token);

	Task<IActionResult> Download(DateTimeOffset dateTime, CancellationToken token);

	IAsyncEnumerable<DateTimeOffset> Backups(CancellationToken token);

	static string MakeName(DateTimeOffset backupTime)
		=> backupTime.ToUniversalTime().ToString(_backupFileNameFormat, CultureInfo.InvariantCulture) + "." + AssemblyHelper.AssemblyProduct;

	private const string _backupFileNameFormat = "yyMMddHHmmss";
}
