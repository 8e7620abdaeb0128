/*
 * Carries only a grading system's name, read through the Model base's Get keyed by the property
 * name.
 */
using System;
using System.Text.Json;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Branches.GradingSystems.Forms;

public record UpdateGradingSystemForm : Model
{
    public String? Name
    {
        get => Get<String?>(nameof(Name));
        set => Set(value);
    }
}
