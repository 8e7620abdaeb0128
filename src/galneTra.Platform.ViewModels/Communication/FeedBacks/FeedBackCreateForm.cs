/*
 * Holds feedback tied to an account: free-text answers to survey questions, a numeric rating, a
 * contact email with a consent flag, and an optional screenshot as raw bytes. IsValid decides
 * whether the form is acceptable by combining the base check with which text answers are filled.
 * The other members print, compare, hash and copy this layer's nine properties after delegating to
 * FeedBackUpdateForm.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Communication.FeedBacks;

public record FeedBackCreateForm  : FeedBackUpdateForm
{
    public Id AccountId { get; set; }
    /// <summary>
    /// With ResourceType set, the Description string is the name of a Lang resource property that
    /// supplies the localized question text.
    /// </summary>
    [Display(Description = "Are_you_generally_satisfied_with_the_product__How_do_you_rate_it_" , ResourceType = typeof(Lang) )]
    public string? GeneralSatisfaction { get; set; }
    /// <summary>
    /// The blank line below does not detach this attribute; it still applies to UsefulFeatures.
    /// </summary>
    [Display(Description = "What_features_appear_useful_" , ResourceType = typeof(Lang) )]

    public string? UsefulFeatures { get; set; }
    [Display(Description = "Are_there_any_problems"   , ResourceType = typeof(Lang) )]
    public string? Problems { get; set; }
    [Display(Description = "Are_there_any_features_you_would_like_to_have_but_did_not_find_" , ResourceType = typeof(Lang) )]
    public string? MissingFeatures { get; set; }
    /// <summary>
    /// No range is enforced here and IsValid never reads it, so any int is kept, including 0 when
    /// unset.
    /// </summary>
    public int RatingOver5 { get; set; }
    public string? Email { get; set; }
    public bool CanContact { get; set; }
    public byte[]? ScreenShoot { get; set; }

    /// <inheritdoc />
    public override bool IsValid
    { 
      get  
      {
        // Whitespace-only answers count as empty; this test reads GeneralSatisfaction only, and
        // RatingOver5 plays no part.
        var isRatingValid = !string.IsNullOrWhiteSpace(GeneralSatisfaction);
        var isAnyDescriptionSet = ! string.IsNullOrWhiteSpace(UsefulFeatures) ||!string.IsNullOrWhiteSpace(Problems) ;
        var isAnyMissingSet = !string.IsNullOrWhiteSpace(MissingFeatures);
        // base.IsValid matters only when no description or missing-feature text is filled. For
        // example, Problems = "crash" makes the form valid even when base.IsValid is false. A form
        // with only GeneralSatisfaction set is valid only if base.IsValid is true, and a form with
        // every answer blank is invalid.
        return (base.IsValid && isRatingValid) || isAnyDescriptionSet  || isAnyMissingSet ; 
      }  
    }

    
    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(nameof(FeedBackCreateForm));
        builder.Append(" { ");
        if (this.PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        // PrintMembers always returns true, so ToString adds a space before the closing brace.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("AccountId = ");
        builder.Append(this.AccountId.ToString());
        builder.Append(", GeneralSatisfaction = ");
        builder.Append(this.GeneralSatisfaction);
        builder.Append(", UsefulFeatures = ");
        builder.Append(this.UsefulFeatures);
        builder.Append(", Problems = ");
        builder.Append(this.Problems);
        builder.Append(", MissingFeatures = ");
        builder.Append(this.MissingFeatures);
        builder.Append(", RatingOver5 = ");
        builder.Append(this.RatingOver5.ToString());
        builder.Append(", Email = ");
        builder.Append(this.Email);
        builder.Append(", CanContact = ");
        builder.Append(this.CanContact.ToString());
        builder.Append(", ScreenShoot = ");
        // A byte array prints as its type name, System.Byte[], not its contents; null prints
        // nothing.
        builder.Append((object?) this.ScreenShoot);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // ScreenShoot contributes a reference-based hash, so equal byte contents in separate
        // arrays hash differently.
        return
            ((((((((base.GetHashCode() * -1521134295
                + EqualityComparer<Id>.Default.GetHashCode(this.AccountId)) * -1521134295
                + EqualityComparer<string?>.Default.GetHashCode(this.GeneralSatisfaction)) * -1521134295
                + EqualityComparer<string?>.Default.GetHashCode(this.UsefulFeatures)) * -1521134295
                + EqualityComparer<string?>.Default.GetHashCode(this.Problems)) * -1521134295
                + EqualityComparer<string?>.Default.GetHashCode(this.MissingFeatures)) * -1521134295
                + EqualityComparer<int>.Default.GetHashCode(this.RatingOver5)) * -1521134295
                + EqualityComparer<string?>.Default.GetHashCode(this.Email)) * -1521134295
                + EqualityComparer<bool>.Default.GetHashCode(this.CanContact)) * -1521134295
                + EqualityComparer<byte[]?>.Default.GetHashCode(this.ScreenShoot);
    }

    /// <inheritdoc />
    public virtual bool Equals(FeedBackCreateForm? other)
    {
        // Arrays are compared by reference, so two forms whose screenshots hold identical bytes in
        // different arrays are unequal; other's members are read only after the base comparison
        // succeeds.
        return (object)this == other || base.Equals((FeedBackUpdateForm)other) && EqualityComparer<Id>.Default.Equals(this.AccountId, other.AccountId) && EqualityComparer<string?>.Default.Equals(this.GeneralSatisfaction, other.GeneralSatisfaction) && EqualityComparer<string?>.Default.Equals(this.UsefulFeatures, other.UsefulFeatures) && EqualityComparer<string?>.Default.Equals(this.Problems, other.Problems) && EqualityComparer<string?>.Default.Equals(this.MissingFeatures, other.MissingFeatures) && EqualityComparer<int>.Default.Equals(this.RatingOver5, other.RatingOver5) && EqualityComparer<string?>.Default.Equals(this.Email, other.Email) && EqualityComparer<bool>.Default.Equals(this.CanContact, other.CanContact) && EqualityComparer<byte[]?>.Default.Equals(this.ScreenShoot, other.ScreenShoot);
    }

    /// <inheritdoc />
    protected FeedBackCreateForm(FeedBackCreateForm original)
            : base((FeedBackUpdateForm) original)
    {
        this.AccountId = original.AccountId;
        this.GeneralSatisfaction = original.GeneralSatisfaction;
        this.UsefulFeatures = original.UsefulFeatures;
        this.Problems = original.Problems;
        this.MissingFeatures = original.MissingFeatures;
        this.RatingOver5 = original.RatingOver5;
        this.Email = original.Email;
        this.CanContact = original.CanContact;
        // Shallow copy: the copy and the original share one ScreenShoot array.
        this.ScreenShoot = original.ScreenShoot;
    
    }

    /// <summary>
    /// Public parameterless constructor restored because the protected copy constructor removes the
    /// implicit one.
    /// </summary>
    public FeedBackCreateForm()
    {
    }
    
}
