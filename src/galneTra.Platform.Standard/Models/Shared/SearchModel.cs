/*
 * Describes one search result: its entity kind, display text, icon, link, color, badge, selection,
 * quantity and action state. Every property is read and written through the Get and Set helpers of
 * the Model base, with no fields of its own.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;

namespace galneTra.Platform.Standard.Models.Shared;

/// <summary>
/// A simple Model that is used in Search results.
/// </summary>
public record SearchModel : Model, IActionState, IHaveName, IHaveDescription
{
    public EntityKind Entity { get => Get<EntityKind>(); set => Set(value); }
    public string? Title { get => Get<string?>(); set => Set(value); }
    public string? SubTitle { get => Get<string?>(); set => Set(value); }
    public Id? IconId { get => Get<Id?>(); set => Set(value); }
    public Uri? Link { get => Get<Uri?>(); set => Set(value); }
    /// <summary>
    /// Gets or sets the hexadecimal color.
    /// </summary>
    public string? Color { get => Get<string?>(); set => Set(value); }
    public int? Badge { get => Get<int?>(); set => Set(value); }
    public bool? Selected { get => Get<bool?>(); set => Set(value); }
    public decimal? Quantity { get => Get<decimal?>(); set => Set(value); }
    /// <summary>
    /// The only property here that passes Get a default value, ActionState.Default.
    /// </summary>
    public ActionState State { get => Get(defaultValue: ActionState.Default); set => Set(value); }
    public string? Description { get => Get<string?>(); set => Set(value); }
    public string? Name { get => Get<string?>(); set => Set(value); }

    /// <summary>
    /// With Title and SubTitle both null this returns a single space, since interpolation turns
    /// null into an empty string.
    /// </summary>
    public override string ToString() => $"{Title} {SubTitle}";
}
