using galneTra.Academics.ViewModels.Studies.Activities;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Academics.Models.Shared;

/// <summary>
/// Generates test data; Create and DeleteData return MVC results, so callers are controllers.
/// </summary>
public interface IDbFaker
{
	Task<IActionResult> Create(long id, CancellationToken token = default);
	/// <summary>
	/// Wipes a school's data, then the school and its organization; with keepOrganization the id is an organization's,
	/// and its school and the organization stay.
	/// </summary>
	Task<IActionResult> DeleteData(long id, CancellationToken token, bool keepOrganization = false);
	IAsyncEnumerable<ActivityModel> RandomActivities(long schoolId);
	IEnumerable<T> Of<T>(CancellationToken token) where T : class;
	T Of<T>() where T : class;
	/// <summary>
	/// The onGenerated callback runs for every instance, so it can adjust each one before use.
	/// </summary>
	IEnumerable<T> Of<T>(Action<T> onGenerated, CancellationToken token) where T : class;
	T Of<T>(Action<T> onGenerated) where T : class;
	/// <summary>
	/// By default the result is 8 characters long.
	/// </summary>
	string AlphaNumeric(int size = 8);
	int Int(int min, int max);
}
