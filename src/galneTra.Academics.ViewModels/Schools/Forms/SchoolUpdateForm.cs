/*
 * A school edit form that keeps its academy and nested organization form in the Model base's
 * Get/Set storage, and exposes the organization's name as its own read-only Name.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Organizations;

namespace galneTra.Academics.ViewModels.Schools.Forms
{
    public record SchoolUpdateForm : Model, IHaveName
    {
        /// <summary>
        /// Read-only here; the name is changed on Organization.
        /// </summary>
        public string? Name => Organization?.Name;

        public string? Academy
        {
            get => Get<string>(nameof(Academy), null);
            set => Set(value);
        }

        public OrganizationUpdateForm? Organization
        {
            get => Get(nameof(Organization), new OrganizationUpdateForm());
            set => Set(value);
        }
    }
}
