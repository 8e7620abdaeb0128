using System.Text.RegularExpressions;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

/// <summary>
/// Web address check for the URL fields: an absolute http, https or ftp address with a host and no white space.
/// </summary>
public static partial class UrlHelper
{
    [GeneratedRegex(@"^(https?|ftp)://[^\s/?#]+[^\s]*$", RegexOptions.IgnoreCase)]
    private static partial Regex UrlRegex();

    public static bool IsValidUrlRegex(string url) => UrlRegex().IsMatch(url) && Uri.TryCreate(url, UriKind.Absolute, out _);
}
