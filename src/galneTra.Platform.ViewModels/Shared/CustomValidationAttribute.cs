using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace galneTra.Platform.ViewModels;

/// <summary>
/// Checks a form value in one attribute: presence (NotNull), empty and white-space text, length
/// (MaxLength, 0 for no limit) and form (RegularExpression), all on the value's text.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class CustomValidationAttribute : ValidationAttribute
{
    public bool NotNull { get; set; }
    public bool CanBeEmpty { get; set; } = true;
    public bool CanBeWhiteSpace { get; set; } = true;
    public int MaxLength { get; set; }
    public string? RegularExpression { get; set; }

    public override bool IsValid(object? value)
    {
        if (value is null) return !NotNull;
        var text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? "";
        if (!CanBeEmpty && text.Length == 0) return false;
        if (!CanBeWhiteSpace && text.Length > 0 && string.IsNullOrWhiteSpace(text)) return false;
        if (MaxLength > 0 && text.Length > MaxLength) return false;
        return RegularExpression is null || text.Length == 0 || Regex.IsMatch(text, RegularExpression);
    }
}

/// <summary>
/// Patterns and limits named by the CustomValidation attributes of the forms.
/// </summary>
public static class ValidationConstant
{
    public const string DefaultRegexPattern = @"^[^\p{Cc}]*$";
    public const string NumericRegexPattern = @"^[0-9]+$";
    public const string AlphabetRegexPattern = @"^\p{L}+$";
    public const string AlphaNumericRegexPattern = @"^[\p{L}0-9]+$";
    /// <summary>BCrypt reads at most 72 bytes of a password.</summary>
    public const int MaxBCryptLength = 72;
    public const int MaxSummaryTextLength = 255;
}
