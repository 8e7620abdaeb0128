using galneTra.Platform.Models.Security.Auditing.Enumerations;

namespace galneTra.Security.Auditing;

/// <summary>
/// Whose audit trail is read: the signed-in account, its organization and branch, and its kind of account.
/// </summary>
public record Page(long AccountId, long OrganizationId, long? BranchId, AccountType Type);
