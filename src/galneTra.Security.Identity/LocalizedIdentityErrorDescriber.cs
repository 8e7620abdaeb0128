/*
 * Supplies ASP.NET Core Identity with localized error messages. Each override builds its
 * IdentityError through one helper, which uses the method name as the code and a Lang string as
 * the text, with any argument filled into that text.
 */
using galneTra.Platform.Standard;
using Microsoft.AspNetCore.Identity;

namespace galneTra.Security.Identity;

/// <summary>
/// Identity's error messages taken from Lang (one key per describer method), so sign-up and password errors
/// come back in the user's culture.
/// </summary>
public class LocalizedIdentityErrorDescriber : IdentityErrorDescriber
{
	/// <summary>
	/// Every description goes through string.Format even with no arguments, so a Lang value must
	/// not hold a stray brace. For example, PasswordTooShort(4) yields code "PasswordTooShort" with
	/// 4 in place of {0}; 4 is the minimum length set in AddSecurity.
	/// </summary>
	private static IdentityError Of(string code, string description, params object?[] args) =>
		new() { Code = code, Description = string.Format(description, args) };

	public override IdentityError DefaultError() => Of(nameof(DefaultError), Lang.DefaultError);
	public override IdentityError ConcurrencyFailure() => Of(nameof(ConcurrencyFailure), Lang.ConcurrencyFailure);
	public override IdentityError PasswordMismatch() => Of(nameof(PasswordMismatch), Lang.PasswordMismatch);
	public override IdentityError InvalidToken() => Of(nameof(InvalidToken), Lang.InvalidToken);
	public override IdentityError RecoveryCodeRedemptionFailed() => Of(nameof(RecoveryCodeRedemptionFailed), Lang.RecoveryCodeRedemptionFailed);
	public override IdentityError LoginAlreadyAssociated() => Of(nameof(LoginAlreadyAssociated), Lang.LoginAlreadyAssociated);
	/// <summary>
	/// A null user name, email or role is passed on as null and formats as an empty string.
	/// </summary>
	public override IdentityError InvalidUserName(string? userName) => Of(nameof(InvalidUserName), Lang.InvalidUserName, userName);
	public override IdentityError InvalidEmail(string? email) => Of(nameof(InvalidEmail), Lang.InvalidEmail, email);
	public override IdentityError DuplicateUserName(string userName) => Of(nameof(DuplicateUserName), Lang.DuplicateUserName, userName);
	public override IdentityError DuplicateEmail(string email) => Of(nameof(DuplicateEmail), Lang.DuplicateEmail, email);
	public override IdentityError InvalidRoleName(string? role) => Of(nameof(InvalidRoleName), Lang.InvalidRoleName, role);
	public override IdentityError DuplicateRoleName(string role) => Of(nameof(DuplicateRoleName), Lang.DuplicateRoleName, role);
	public override IdentityError UserAlreadyHasPassword() => Of(nameof(UserAlreadyHasPassword), Lang.UserAlreadyHasPassword);
	public override IdentityError UserAlreadyInRole(string role) => Of(nameof(UserAlreadyInRole), Lang.UserAlreadyInRole, role);
	public override IdentityError UserNotInRole(string role) => Of(nameof(UserNotInRole), Lang.UserNotInRole, role);
	public override IdentityError PasswordTooShort(int length) => Of(nameof(PasswordTooShort), Lang.PasswordTooShort, length);
	public override IdentityError PasswordRequiresUniqueChars(int uniqueChars) => Of(nameof(PasswordRequiresUniqueChars), Lang.PasswordRequiresUniqueChars, uniqueChars);
	public override IdentityError PasswordRequiresNonAlphanumeric() => Of(nameof(PasswordRequiresNonAlphanumeric), Lang.PasswordRequiresNonAlphanumeric);
	public override IdentityError PasswordRequiresDigit() => Of(nameof(PasswordRequiresDigit), Lang.PasswordRequiresDigit);
	public override IdentityError PasswordRequiresLower() => Of(nameof(PasswordRequiresLower), Lang.PasswordRequiresLower);
	public override IdentityError PasswordRequiresUpper() => Of(nameof(PasswordRequiresUpper), Lang.PasswordRequiresUpper);
}
