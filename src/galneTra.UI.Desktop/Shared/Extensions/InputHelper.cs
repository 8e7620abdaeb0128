/*
 * Checks on text typed into the forms.
 */
using System.Net.Mail;

namespace galneTra.UI.Desktop.Shared.Extensions;

public static class InputHelper
{
    public static bool IsEmail(this string text) => !string.IsNullOrWhiteSpace(text) && MailAddress.TryCreate(text.Trim(), out var address) && address.Address == text.Trim();
}
