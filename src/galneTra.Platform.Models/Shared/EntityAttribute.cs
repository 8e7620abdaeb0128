/*
 * A named attribute (custom field) an entity such as an account carries: its definition and its text
 * value, with the fields of its create and update forms.
 */
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Standard.Models.Shared;

public class EntityAttribute : RootEntity<EntityAttribute>
{
    public string? Name { get; set; }
    public string? Placeholder { get; set; }
    public AttributeType Type { get; set; }
    public bool IsRequired { get; set; }
    public string? PossibleValues { get; set; }
    public bool IsEditable { get; set; }
    public int DisplaySection { get; set; }
    public int DisplayOrder { get; set; }
    public string? TextValue { get; set; }
    public string? DefaultTextValue { get; set; }
    public int MinCharValue { get; set; }
    public int MaxCharValue { get; set; }

    public override void Configure(EntityTypeBuilder<EntityAttribute> builder)
    {
    }
}
