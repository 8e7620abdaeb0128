using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Models.Hr;

/// <summary>
/// The name a staff member is registered under before an account exists; stored with the staff row.
/// </summary>
[Owned]
public class PreRegistration
{
	public string? FirstName { get; set; }
	public string? LastName { get; set; }
}
