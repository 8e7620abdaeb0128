/*
 * Holds the MailChimp key and the newsletter lists for English and French subscribers. It also
 * defines a separate pair of subscription flags.
 */
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Models.Settings.Definition;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Cms.Models.Settings
{
 [Setting(null, null, typeof(EmailingSetting))]
 public record MailChimpSetting
 {
  public string Key { get; set; } = null!;

  public string? NewsletterListEng { get; set; }
  public string? NewsletterListFr { get; set; }
 }

 /// <summary>
 /// This is a class rather than a record, so two instances compare by reference, not by their flag
 /// values.
 /// </summary>
 public class SubscriptionSetting
 {
  public bool Newsletters { get; set; }
  public bool SoftwareUpdates { get; set; }
 }
}
