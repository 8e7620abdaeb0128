using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Organizations
{
    /// <summary>
    /// Implements IHaveName through the Name property, so code that works with named items can
    /// accept this form.
    /// </summary>
    public record LegalProfileUpdateForm : Model, IHaveName
    {
        #region Public Properties

        /// <summary>
        /// The legal or official name of the organization, exactly as used in
        /// contracts, financial transactions, official letters, and other formal
        /// communications. This name constitutes an integral part of the
        /// organization's legal identity.
        /// </summary>
        public string? Name
        { 
            // The same nullable getter pattern applies to all properties of this form; an empty
            // form yields nulls everywhere.
            get => Get<string>(); 
            set => Set(value); 
        }

        /// <summary>
        /// An official email address used for receiving and sending official
        /// correspondence related to contracts, transactions, agreements,
        /// financial documents, and other formal matters.
        /// </summary>
        public string? Email
        { 
            get => Get<string>(); 
            set => Set(value); 
        }

        /// <summary>
        /// An official phone number used for sending and receiving official
        /// correspondence related to contracts, transactions, agreements,
        /// financial documents, and other formal matters.
        /// </summary>
        public string? Phone
        { 
            get => Get<string>(); 
            set => Set(value); 
        }

        /// <summary>
        /// A string value representing the organization's tax identification
        /// or similar official identification number. This value is used
        /// for financial operations, transactions, signing agreements,
        /// and other legal and administrative purposes.
        /// </summary>
        public string? TaxId
        { 
            get => Get<string>(); 
            set => Set(value); 
        }

        /// <summary>
        /// The city of the official mailing address associated with the organization.
        /// When provided, this may differ from the primary address used
        /// for receiving official letters or packages.
        /// </summary>
        public string? City
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// The official mailing address associated with the organization.
        /// When provided, this may differ from the primary street address
        /// used for receiving official letters or packages.
        /// </summary>
        public string? Street
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Official postal/ZIP code associated with the organization’s mailing
        /// address. This value is used for sending letters or packages to the
        /// organization for legal and administrative purposes.
        /// </summary>
        public string? PostalCode
        {
            get => Get<string>();
            set => Set(value);
        } 
        #endregion
    }
}
