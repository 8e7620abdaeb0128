/*
 * Holds metadata for one stored file. The partition and Uri stay out of JSON, and every other
 * property is serialized.
 */
using System.Text.Json.Serialization;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.ViewModels.Shared.Files;

public record FileModel : Standard.Models.Model
{
	public long? OwnerId { get; set; } = default;

	public string? Name { get; set; } = default;

	public string? Description { get; set; } = default;

	[JsonIgnore]
	public string? Partition { get; set; } = default;

	public string? Prefix { get; set; } = default;

	/// <summary>
	/// Uri defaults to null despite its non-nullable type, and JSON round-trips always leave it
	/// null.
	/// </summary>
	[JsonIgnore]
	public Uri Uri { get; set; } = default;

	public FileFormat Extension { get; set; } = default;

	public long Size { get; set; } = default;
}
