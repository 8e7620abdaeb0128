/*
 * File entry record with owner, name, description, prefix, format and size. Partition and Uri
 * carry JsonIgnore, so System.Text.Json skips them both ways.
 */
namespace galneTra.Platform.ViewModels.Shared.Files;

using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.Text.Json.Serialization;

public record FileEntryModel : Model
{
    public long? OwnerId { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }

    [JsonIgnore]
    public string? Partition { get; set; }

    public string? Prefix { get; set; }

    [JsonIgnore]
    public Uri? Uri { get; set; }

    public FileFormat Type { get; set; }

    public long Size { get; set; }
}
