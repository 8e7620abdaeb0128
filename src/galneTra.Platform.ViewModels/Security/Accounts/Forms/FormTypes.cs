using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Security.Accounts.Forms;

/// <summary>
/// Biometric forms of an account, after the entity BiometricInfo: the chain BiometricInfoUpdateForm,
/// BiometricInfoCreateForm and BiometricInfoModel shares one set of members.
/// </summary>
public record BiometricInfoUpdateForm : Model
{
 /// <summary>
 /// File entry of the face picture; null when no picture is attached.
 /// </summary>
 public Id? FaceId
 {
  get => this.Get<Id?>();set => this.Set(value);
 }

 public String? NationalIdNumber
 {
  get => this.Get<String?>();set => this.Set(value);
 }
}

public record BiometricInfoCreateForm : BiometricInfoUpdateForm;

/// <summary>
/// Security PIN forms of an account, after the entity SecurityPin. CodePin is the PIN as typed; the
/// entity keeps only its hash.
/// </summary>
public record SecurityPinUpdateForm : Model
{
 public String? CodePin
 {
  get => this.Get<String?>();set => this.Set(value);
 }
}

public record SecurityPinCreateForm : SecurityPinUpdateForm;

public record SecurityPinModel : SecurityPinCreateForm;
