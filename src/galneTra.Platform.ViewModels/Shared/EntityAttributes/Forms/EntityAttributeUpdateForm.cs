/*
 * Update form describing an entity attribute: name and placeholder, type, required and editable
 * flags, display section and order, text value with its default, and min and max char values.
 * These are plain auto-properties, not stored through Get and Set.
 */
namespace galneTra.Platform.ViewModels.Shared.EntityAttributes.Forms;

using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared.Enums;

public record EntityAttributeUpdateForm : Model
{
    public string? Name { get; set; }

    public string? Placeholder { get; set; }

    public AttributeType Type { get; set; }

    public Boolean IsRequired { get; set; }

    public String? PossibleValues { get; set; }

    public Boolean IsEditable { get; set; }

    public int DisplaySection { get; set; }

    public int DisplayOrder { get; set; }

    public string? TextValue { get; set; }

    public string? DefaultTextValue { get; set; }

    public int MinCharValue { get; set; }

    public int MaxCharValue { get; set; }
}
