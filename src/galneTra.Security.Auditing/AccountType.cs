namespace galneTra.Platform.Models.Security.Auditing.Enumerations;

/// <summary>
/// The kind of account that performed an audited action.
/// </summary>
public enum AccountType
{
    Client,
    Admin,
    SuperAdmin
}
