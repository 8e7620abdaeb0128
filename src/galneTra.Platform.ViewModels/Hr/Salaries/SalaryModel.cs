/*
 * Salary view model linking a staff member to a described money amount and an occurrence given as
 * text.
 */
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Security;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Secure;
using galneTra.Platform.ViewModels.Hr.Staffs;
using Humanizer;
using galneTra.Platform.Models.FrontOffice.Inscriptions;
using galneTra.Platform.Models.Shared;

namespace galneTra.Platform.ViewModels.Hr.Salaries;

public record SalaryModel : Model
{
	public StaffModel Staff { get; set; }
	public string Description { get; set; }
	/// <summary>
	/// The paycheck mapping orders salaries by this value, highest first, when the paycheck is
	/// paid.
	/// </summary>
	public MoneyModel Amount { get; set; }
	public string Occurence { get; set; }
}
