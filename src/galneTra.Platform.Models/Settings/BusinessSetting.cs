/*
 * Carries the business identity, contact details, public page links and legal texts, marked with
 * the Setting attribute. Only the build fields get values on construction. Every other property
 * stays null until a caller or settings loader assigns it. Being a record, two instances compare
 * equal only when all their property values match, so a different build stamp makes otherwise
 * identical settings differ.
 */
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Helpers;
using System;

namespace galneTra.Platform.Models.Settings
{
    /// <summary>
    /// Provides <see cref="BusinessSetting"/>
    /// </summary>
    [Setting]
    public record BusinessSetting
    {
        /// <summary>
        /// Gets the company.
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// Gets the product.
        /// </summary>
        public string Product { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the copyright.
        /// </summary>
        public string Copyright { get; set; }

        /// <summary>
        /// Gets the address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Gets the email.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets the phone number.
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets the build branch.
        /// </summary>
        public string BuildBranch { get; set; }

        /// <summary>
        /// Gets the build date.
        /// </summary>
        public DateTime BuildDate { get; set; }

        /// <summary>
        /// Gets the logo.
        /// </summary>
        public Uri Logo { get; set; }

        /// <summary>
        /// Gets the login page.
        /// </summary>
        public Uri LoginPage { get; set; }

        /// <summary>
        /// Gets the documentation page.
        /// </summary>
        public Uri DocumentationPage { get; set; }

        /// <summary>
        /// Gets the app page.
        /// </summary>
        public Uri AppPage { get; set; }

        /// <summary>
        /// Gets the landing page.
        /// </summary>
        public Uri LandingPage { get; set; }

        /// <summary>
        /// Gets the terms of service.
        /// </summary>
        public Uri TermsOfService { get; set; }

        /// <summary>
        /// Gets the privacy policy.
        /// </summary>
        public Uri PrivacyPolicy { get; set; }

        /// <summary>
        /// Gets the terms of service text.
        /// </summary>
        public string TermsOfServiceText { get; set; }

        /// <summary>
        /// Gets the privacy policy text.
        /// </summary>
        public string PrivacyPolicyText { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessSetting"/> class.
        /// </summary>
        public BusinessSetting()
        {
            // The version is read from AssemblyHelper when the instance is built and stored as
            // text. It therefore reflects the running assembly rather than any saved value, until
            // a loader overwrites it.
            Version = AssemblyHelper.Version.ToString();
            // Branch and date are read together with the version, so all three build fields
            // describe the same assembly.
            BuildBranch = AssemblyHelper.BuildBranch;
            // BuildDate stays a DateTime rather than text, so callers choose how to format it.
            BuildDate = AssemblyHelper.BuildDate;
        }
    }
}
