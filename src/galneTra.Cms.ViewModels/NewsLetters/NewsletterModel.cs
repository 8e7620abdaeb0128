/*
 * Holds a newsletter sign-up: an e-mail address that is required and must look valid, optional
 * first and last names, and a language. It does not derive from Model, so it implements null
 * handling, the type check, hashing and printing itself over the four fields. JSON property names
 * are pinned to the C# names, so renaming a property does not change the serialized keys.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;

namespace galneTra.Communication.Standard.ViewModels;

/// <summary>
///     Represents a newsletter model.
/// </summary>
public record NewsletterModel
{
    /// <summary>
    /// Email is required and must pass the e-mail format check when DataAnnotations validation
    /// runs; the setter itself accepts any string, including null.
    /// </summary>
    private string _email;
    private string _firstName;
    private string _lastName;
    private string _language;

    /// <summary>
    ///     Gets the equality contract type.
    /// </summary>
    protected virtual Type EqualityContract => typeof(NewsletterModel);

    /// <summary>
    ///     Gets or sets the email address.
    /// </summary>
    [JsonPropertyName("Email")]
    [Required]
    [EmailAddress]
    public string Email
    {
        get => _email;
        set => _email = value;
    }

    /// <summary>
    ///     Gets or sets the first name.
    /// </summary>
    [JsonPropertyName("FirstName")]
    public string FirstName
    {
        get => _firstName;
        set => _firstName = value;
    }

    /// <summary>
    ///     Gets or sets the last name.
    /// </summary>
    [JsonPropertyName("LastName")]
    public string LastName
    {
        get => _lastName;
        set => _lastName = value;
    }

    /// <summary>
    ///     Gets or sets the language.
    /// </summary>
    [JsonPropertyName("Language")]
    public string Language
    {
        get => _language;
        set => _language = value;
    }

    /// <summary>
    ///     Returns a string representation of the newsletter model.
    /// </summary>
    /// <returns>A string representation of the newsletter model.</returns>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("NewsletterModel");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    /// <summary>
    ///     Prints the members of the newsletter model to a string builder.
    /// </summary>
    /// <param name="builder">The string builder to append the members to.</param>
    /// <returns>True if the members were successfully printed; otherwise, false.</returns>
    protected virtual bool PrintMembers(StringBuilder builder)
    {
        // Throws InsufficientExecutionStackException when the stack is nearly exhausted, stopping
        // runaway recursion if printing ever nests deeply.
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Email = ");
        builder.Append(Email);
        builder.Append(", FirstName = ");
        builder.Append(FirstName);
        builder.Append(", LastName = ");
        builder.Append(LastName);
        builder.Append(", Language = ");
        builder.Append(Language);
        return true;
    }

    /// <summary>
    ///     Gets the hash code of the newsletter model.
    /// </summary>
    /// <returns>The hash code of the newsletter model.</returns>
    public override int GetHashCode()
    {
        // The hash starts from EqualityContract, so a derived record with the same field values
        // usually hashes differently; each field is then folded in with the -1521134295
        // multiplier.
        return (((((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_email)) * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_firstName)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_lastName)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_language);
    }

    /// <summary>
    ///     Determines whether the specified newsletter model is equal to the current newsletter model.
    /// </summary>
    /// <param name="other">The newsletter model to compare.</param>
    /// <returns>True if the specified newsletter model is equal to the current newsletter model; otherwise, false.</returns>
    public virtual bool Equals(NewsletterModel? other)
    {
        return (object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(_email, other._email) && EqualityComparer<string>.Default.Equals(_firstName, other._firstName) && EqualityComparer<string>.Default.Equals(_lastName, other._lastName) && EqualityComparer<string>.Default.Equals(_language, other._language));
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="NewsletterModel" /> class.
    /// </summary>
    protected NewsletterModel(NewsletterModel original)
    {
        _email = original._email;
        _firstName = original._firstName;
        _lastName = original._lastName;
        // Only immutable strings are copied, so a clone made with "with" is independent of the
        // original.
        _language = original._language;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="NewsletterModel" /> class.
    /// </summary>
    public NewsletterModel()
    {
    }
}
