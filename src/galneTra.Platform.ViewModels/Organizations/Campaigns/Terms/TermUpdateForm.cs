/*
 * Editable term fields, kept through the inherited Model Get and Set, and extended by the term
 * create form and model.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

using System;

namespace galneTra.Platform.ViewModels.Organizations.Campaigns.Terms
{
    /// <summary>
    /// Only IHaveDescription is implemented, so Name is not reachable through IHaveName.
    /// </summary>
    public record TermUpdateForm : Model, IHaveDescription
    {
        public string? Name { get => Get<string?>(nameof(Name), null); set => Set(value); }

        /// <summary>
        /// Zero is the default passed to Get.
        /// </summary>
        public int Weight { get => Get<int>(nameof(Weight), 0); set => Set(value); }

        public string? Category { get => Get<string?>(nameof(Category), null); set => Set(value); }

        public string? Description { get => Get<string?>(nameof(Description), null); set => Set(value); }

        public DateTime? StartOn { get => Get<DateTime?>(nameof(StartOn), null); set => Set(value); }

        public DateTime? EndsOn { get => Get<DateTime?>(nameof(EndsOn), null); set => Set(value); }
    }
}
