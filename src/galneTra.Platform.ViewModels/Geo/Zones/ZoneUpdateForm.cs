/*
 * Holds the editable fields of a zone: an optional flag id, name, description and administrative
 * division, each nullable and each read and written through the base model's Get and Set.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Geo.Zones;

public record ZoneUpdateForm : Model
{
    public Id? FlagId
    {
        get => Get< Id? >();
        set => Set( value );
    }

    public string? Name
    {
        get => Get<string?>();
        set => Set( value );
    }

    public string? Description
    {
        get => Get<string?>();
        set => Set( value );
    }

    public string? AdministrativeDivision
    {
        get => Get<string?>();
        set => Set( value );
    }
}
