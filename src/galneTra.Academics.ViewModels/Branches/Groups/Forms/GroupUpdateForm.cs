/*
 * Holds the editable fields of a group, from its section link and name to its level, credit,
 * capacity and requirement. Every property reads and writes through the Model base's generic Get
 * and Set helpers rather than a backing field of its own.
 */
#nullable enable

using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Academics.ViewModels.Branches.Groups.Forms;

public record GroupUpdateForm : Model
{
    /// <summary>
    /// SectionId and the Section text are stored as two separate values, and setting one does not
    /// change the other.
    /// </summary>
    public Id? SectionId
    {
        get => Get<Id?>();
        set => Set(value);
    }

    public string? Name
    {
        get => Get<string?>();
        set => Set(value);
    }

    public string? Section
    {
        get => Get<string?>();
        set => Set(value);
    }

    public int Level
    {
        get => Get<int>();
        set => Set(value);
    }

    public string? Observation
    {
        get => Get<string?>();
        set => Set(value);
    }

    public string? Description
    {
        get => Get<string?>();
        set => Set(value);
    }

    public int Credit
    {
        get => Get<int>();
        set => Set(value);
    }

    public int Capacity
    {
        get => Get<int>();
        set => Set(value);
    }

    public Requirement Requirement
    {
        get => Get<Requirement>();
        set => Set(value);
    }
}
