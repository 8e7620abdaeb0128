/*
 * Editable campaign fields shared by the create form and the campaign model; each value goes
 * through the inherited Model Get and Set rather than a field.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

using System;

namespace galneTra.Platform.ViewModels.Organizations.Campaigns
{
    public record CampaignUpdateForm : Model, IHaveName, IHaveDescription
    {
        public Id? SectionId { get => Get<Id?>(nameof(SectionId), null); set => Set(value); }

        public string? Name { get => Get<string?>(nameof(Name), null); set => Set(value); }

        public string? Description { get => Get<string?>(nameof(Description), null); set => Set(value); }

        /// <summary>
        /// StartOn and EndsOn are independent; nothing here requires StartOn to come before EndsOn.
        /// </summary>
        public DateTime? StartOn { get => Get<DateTime?>(nameof(StartOn), null); set => Set(value); }

        public DateTime? EndsOn { get => Get<DateTime?>(nameof(EndsOn), null); set => Set(value); }
    }
}
