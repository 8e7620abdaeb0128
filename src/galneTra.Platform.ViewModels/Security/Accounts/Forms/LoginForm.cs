namespace galneTra.Platform.ViewModels.Security.Accounts.Forms;

/// <summary>
/// Credentials posted to sign in, with the organization whose workspace the answer describes.
/// </summary>
public record LoginForm
{
    public string? Email { get; set; }

    public string? Password { get; set; }

    public Id OrganizationId { get; set; }
}
