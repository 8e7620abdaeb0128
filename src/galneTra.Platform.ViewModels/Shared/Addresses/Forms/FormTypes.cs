/*
 * Defines the form records for social links and addresses, all built on Model. Each property reads
 * and writes through the base record's Get and Set instead of a backing field. Update forms hold
 * the editable fields, and create forms and models inherit them. The address create form adds two
 * key references that sit outside that store.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Culture;

namespace galneTra.Platform.ViewModels.Shared.Addresses.Forms;

[SwaggerExclude]
public record SocialLinksUpdateForm : Model
{
 /// <summary>
 /// Ip and the messaging handles are plain strings, while the profile and network links are typed
 /// as Uri.
 /// </summary>
 public String? Ip
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? WebSite
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public System.Uri? Logo
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 
 public System.Uri? Facebook
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 
 public System.Uri? Twitter
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 
 public System.Uri? LinkedIn
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 public System.Uri? Instagram
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 public System.Uri? Youtube
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 public System.Uri? Pinterest
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 
 public System.Uri? Tumblr
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 
 public System.Uri? Flickr
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 
 public System.Uri? Vimeo
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 
 public System.Uri? Skype
 {
  get => this.Get<System.Uri?>();set => this.Set(value);
 }
 
 public String? Whatsapp
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? Viber
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? Telegram
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? Wechat
 {
  get => this.Get<String?>();set => this.Set(value);
 }
}

/// <summary>
/// Neither record adds members, so every field of SocialLinksUpdateForm is shared by the create
/// form and the model, and any change to it reaches all three.
/// </summary>
public record SocialLinksCreateForm : SocialLinksUpdateForm;

public record SocialLinksModel : SocialLinksCreateForm;

public record AddressUpdateForm : Model
{
 public String? Name
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? Phone
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? Fax
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? Email
 {
  get => this.Get<String?>();set => this.Set(value);
 }

 public String? Company
 {
  get => this.Get<String?>();set => this.Set(value);
 }

 /// <summary>
 /// Country is the only non-nullable member, and AddressModel.ToString calls Culture() on it to get
 /// the country name.
 /// </summary>
 public Country Country
 {
  get => this.Get<Country>();set => this.Set(value);
 }

 public String? Building
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? Flat
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? Street
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? City
 {
  get => this.Get<String?>();set => this.Set(value);
 }

 public String? State
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? Zip
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 public String? Floor
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 
 /// <summary>
 /// Both bounds are optional, so an address may carry neither, one, or both of them.
 /// </summary>
 public DateTimeOffset? StartOn
 {
  get => this.Get<DateTimeOffset?>();set => this.Set(value);
 }
 
 public DateTimeOffset? EndsOn
 {
  get => this.Get<DateTimeOffset?>();set => this.Set(value);
 }
}

public record AddressCreateForm : AddressUpdateForm
{
 /// <summary>
 /// ZoneId and SocialLinksId are plain auto-properties, not held through Get and Set. AutoMapper's
 /// Ignore attribute keeps mapping from filling them, so they must be set by hand.
 /// </summary>
 [AutoMapper.Configuration.Annotations.Ignore]
 public Id? ZoneId { get; set; } = default!;
 
 [AutoMapper.Configuration.Annotations.Ignore]
 public Id? SocialLinksId { get; set; } = default!;
}
