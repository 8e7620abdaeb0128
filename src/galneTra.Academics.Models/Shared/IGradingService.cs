/*
 * Declares grading queries driven by a QueryFilter: student ranks, averages and GPA, and grading
 * system lookups by filter, event or school. Every member takes a CancellationToken. Avg and
 * QueryGradingSystems stream results as async sequences, and the rest each return one task.
 * Average and Gpa return their results as a pair of doubles.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PS = galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.Academics.Models.Shared;

public interface IGradingService
{
	IAsyncEnumerable<StudentRank> Avg(QueryFilter queryFilter, CancellationToken token);

	/// <summary>
	/// Takes arrays of discipline and activity Ids along with the filter and yields a single
	/// StudentRank.
	/// </summary>
	Task<StudentRank> Rank(PS.Models.Identifier.Id[] disciplineIds
		, PS.Models.Identifier.Id[] activityIds
		, QueryFilter queryFilter, CancellationToken token);

	/// <summary>
	/// Returns one int per discipline, keyed by its Id.
	/// </summary>
	Task<Dictionary<PS.Models.Identifier.Id, int>> RankByDiscipline(PS.Models.Identifier.Id[] disciplineIds
		, PS.Models.Identifier.Id[] activityIds
		, QueryFilter queryFilter, CancellationToken token);

	Task<KeyValue<double, double>> Average(QueryFilter queryFilter, CancellationToken token);

	Task<KeyValue<double, double>> Gpa(QueryFilter queryFilter, CancellationToken token);

	Task<GradingSystemModel> GetGradingSystem(QueryFilter queryFilter, CancellationToken token);

	/// <summary>
	/// Selects the grading system by an event's Id instead of by a filter.
	/// </summary>
	Task<GradingSystemModel> GetGradingSystemByEvent(Id eventId, CancellationToken token);

	Task<GradingSystemModel> FindBySchoolAsync(Id schoolId, CancellationToken token);

	IAsyncEnumerable<GradingSystemModel> QueryGradingSystems(QueryFilter queryFilter, CancellationToken token);
}
