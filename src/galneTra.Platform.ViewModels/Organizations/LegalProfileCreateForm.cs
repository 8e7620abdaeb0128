using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Organizations
{
    /// <summary>
    /// Adds the owning organization, registration number and country, which are set only at
    /// creation and are not part of the update form.
    /// </summary>
    public record LegalProfileCreateForm : LegalProfileUpdateForm
    {
        #region Properties

        /// <summary>
        /// Unique identifier of the organization associated with this profile.
        /// </summary>
        public Id OrganizationId
        {
            // An auto-property rather than a Get and Set entry, so changes here skip whatever the
            // base model does on Set.
            get;
            set;
        }

        /// <summary>
        /// The official registration number issued by the government authority
        /// for the organization in its country of operation. This does not mean
        /// an official ID, but a company number recognized by the government
        /// when registering a new company or organization.
        /// </summary>
        public string? RegistrationNumber
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// The organization's country of operation, stored in ISO 3166-2
        /// (alpha-2) format. This value must be selected from the available
        /// countries list.
        /// </summary>
        public Country Country
        {
            // A non-nullable value read from the store, so an unset country reads as the Country
            // type's default.
            get => Get<Country>();
            set => Set(value);
        }
        #endregion
    }
}
