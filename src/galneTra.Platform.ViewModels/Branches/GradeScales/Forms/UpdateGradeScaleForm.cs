/*
 * Holds a grade band's name, which GradingSystemModel.Grade returns as the alpha part of its
 * result.
 */
using System;
using System.Text.Json;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Branches.GradeScales.Forms;

public record UpdateGradeScaleForm : Model
{
    public String? Name
    {
        get => Get<String?>(nameof(Name));
        set => Set(value);
    }
}
