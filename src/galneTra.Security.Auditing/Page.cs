namespace galneTra.Security.Auditing;

/// <summary>
/// Whose audit trail is read: the signed-in account and the organization whose trails are listed.
/// </summary>
public record Page(long AccountId, long OrganizationId);
