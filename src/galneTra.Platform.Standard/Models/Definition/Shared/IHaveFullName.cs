/*
 * Supplies Name from FullName by default and keeps both out of JSON serialization and EF Core
 * mapping.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

public interface IHaveFullName:IHaveName
{
    [JsonIgnore]
    [NotMapped]
    string FullName { get; }

    [JsonIgnore]
    [NotMapped]
    string IHaveName.Name => FullName;
}
