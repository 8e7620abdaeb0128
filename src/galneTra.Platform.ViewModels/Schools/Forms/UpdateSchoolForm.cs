/*
 * Carries the editable fields of a school for an update: logo id, name, description, short form,
 * motto, highest education level and address. Every property except Address is read and written
 * through the inherited Get and Set, keyed by nameof of the property itself, so renaming a
 * property also changes the key its value is stored under.
 */
using galneTra.Platform.Models.Schools.Enums;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Schools.Forms
{
    /// <summary>
    /// Address is an ordinary auto-property outside the Get/Set store, and it starts as an empty
    /// UpdateAddressForm rather than null.
    /// </summary>
    public record UpdateSchoolForm() : Model, IHaveName, IHaveLogo
    {
        /// <summary>
        /// <inheritdoc cref="IHaveLogo.LogoId"/>
        /// </summary>
        public Id? LogoId
        {
            get => Get<Id?>(nameof(LogoId), null);
            set => Set(value, nameof(LogoId));
        }

        /// <summary>
        /// <inheritdoc cref="IHaveName.Name"/>
        /// </summary>
        [StringLength(100, MinimumLength = 2), Display(Name = "Name")]
        public string? Name
        {
            // The StringLength rule accepts 2 to 100 characters, and a null name still passes
            // because that attribute treats null as valid.
            get => Get<string?>(nameof(Name));
            set => Set(value, nameof(Name));
        }

        /// <summary>
        /// A short description about this school
        /// </summary>
        public string? Description
        {
            get => Get<string?>(nameof(Description));
            set => Set(value, nameof(Description));
        }

        /// <summary>
        /// An academy is a shortform of this school
        /// </summary>
        public string? Academy
        {
            get => Get<string?>(nameof(Academy));
            set => Set(value, nameof(Academy));
        }

        /// <summary>
        /// The school's motto
        /// </summary>
        public string? Motto
        {
            get => Get<string?>(nameof(Motto));
            set => Set(value, nameof(Motto));
        }

        /// <summary>
        /// The highest level of education that is offered at this school
        /// </summary>
        public EducationLevel Level
        {
            get => Get<EducationLevel>(nameof(Level));
            set => Set(value, nameof(Level));
        }

        /// <summary>
        /// The school's address
        /// </summary>
        public UpdateAddressForm Address { get; set; } = new();
    }
}
