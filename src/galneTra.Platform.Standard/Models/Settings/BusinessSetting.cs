using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

/// <summary>
/// The business's public profile: company, product, contacts, legal texts, links and build details.
/// </summary>
[Setting]
public record BusinessSetting
{
    /// <summary>
    /// Gets the display name for the company.
    /// </summary>
    public string? Company { get; set; }

    /// <summary>
    /// Gets the product name.
    /// </summary>
    public string? Product { get; set; }

    /// <summary>
    /// Gets a short description of the product.
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Gets the copyright of the product.
    /// </summary>
    public string? Copyright { get; set; }

    /// <summary>
    /// Gets the address of the company.
    /// </summary>
    public string? Address { get; set; }

    /// <summary>
    /// Gets the email address of the company.
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// Gets the phone number of the company.
    /// </summary>
    public string? PhoneNumber { get; set; }

    /// <summary>
    /// Gets the representing country for the company.
    /// </summary>
    public Country Country { get; set; }

    /// <summary>
    /// Gets the product version.
    /// </summary>
    public string Version { get; set; } = AssemblyHelper.Version.ToString();

    /// <summary>
    /// Gets the current Git branch the application is running on.
    /// </summary>
    public string BuildBranch { get; set; } = AssemblyHelper.BuildBranch;

    /// <summary>
    /// Gets the build date of the product.
    /// </summary>
    public DateTime BuildDate { get; set; } = AssemblyHelper.BuildDate;

    /// <summary>
    /// Gets the URL for the logo of the company.
    /// </summary>
    public Uri? Logo { get; set; }

    /// <summary>
    /// Path rather than absolute URI, unlike Logo and the link properties.
    /// </summary>
    public string? LoginPath { get; set; }

    /// <summary>
    /// Path rather than absolute URI, like LoginPath.
    /// </summary>
    public string? PortalPath { get; set; }

    /// <summary>
    /// Gets the URL for the product's documentation website.
    /// </summary>
    public Uri? DocumentationLink { get; set; }

    /// <summary>
    /// Gets the URL for the product's application website.
    /// </summary>
    public Uri? AppLink { get; set; }

    /// <summary>
    /// Gets the path holding the Terms of Service document.
    /// </summary>
    public string? TermsPath { get; set; }

    /// <summary>
    /// Gets the path holding the Privacy Policy document.
    /// </summary>
    public string? PrivacyPath { get; set; }

    /// <summary>
    /// Gets the HTML text for the Terms of Service document.
    /// </summary>
    public string? TermsOfServiceText { get; set; }

    /// <summary>
    /// Gets the HTML text for the Privacy Policy document.
    /// </summary>
    public string? PrivacyPolicyText { get; set; }
}
