/*
 * Holds an outgoing e-mail's title, recipient name, optional origin URIs and support contacts,
 * extending the inherited business-setting record.
 */
namespace galneTra.Communication.Standard.Models;

public record EmailModel : Platform.Models.Settings.BusinessSetting
{
    public long? Id { get; set; }
    public string Title { get; set; }
    public string FullName { get; set; }
    public Uri? Referrer { get; set; }
    public Uri? Host { get; set; }
    public string? SupportEmail { get; set; }
    public string? SupportTeam { get; set; }
}
