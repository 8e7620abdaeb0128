/*
 * Holds the editable fields of a class group, from section and level to credits, capacity and
 * admission requirement, keeping every value in the Model base through Get and Set rather than in
 * fields of its own.
 */
using System;
using System.Text.Json;
using galneTra.Platform.Models.Admissions.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Branches.Groups.Forms;

public record UpdateGroupForm : Model
{
    public Id? SectionId
    {
        // Get is keyed by nameof of this property, so renaming the property also changes the key
        // its stored value is read by.
        get => Get<Id?>(nameof(SectionId));
        set => Set(value);
    }
    public String? Name
    {
        get => Get<String?>(nameof(Name));
        set => Set(value);
    }
    public String? Section
    {
        get => Get<String?>(nameof(Section));
        set => Set(value);
    }
    public Int32 Level
    {
        get => Get<Int32>(nameof(Level));
        set => Set(value);
    }
    public String? Observation
    {
        get => Get<String?>(nameof(Observation));
        set => Set(value);
    }
    public String? Description
    {
        get => Get<String?>(nameof(Description));
        set => Set(value);
    }
    public Int32 Credit
    {
        get => Get<Int32>(nameof(Credit));
        set => Set(value);
    }
    public Int32 Capacity
    {
        get => Get<Int32>(nameof(Capacity));
        set => Set(value);
    }
    public Requirement Requirement
    {
        get => Get<Requirement>(nameof(Requirement));
        set => Set(value);
    }
}
