/*
 * Exposes add, delete and query endpoints for date spans on top of the generic API controller
 * base. Adding passes each new entry through a callback that sets its organization before the base
 * continues. Queries fill in a missing organization from the school, then stream holiday spans
 * from the schedules service as models.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using galneTra.Academics.ViewModels;
using galneTra.Platform.API;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.ViewModels.Scheduling.DateSpans;
using galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;

using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Scheduling;

public partial
class DateSpanController
	: ApiController
		<
			DateSpan, DateSpanModel, DateSpanCreateForm, DateSpanUpdateForm,
			DateSpanController
		>
{
private readonly SchedulesService _schedules;

public
DateSpanController( SchedulesService schedules, Factory factory )
	: base( factory ) =>
	_schedules = schedules;

public
Task<IActionResult> Add
( DateSpanCreateForm form, CancellationToken token ) =>
	AddAsync
	( form, entry => ProcessEntry( form, entry, token ) );

// The span belongs to the organization the form names; the add then runs the write and rules checks.
private
Task<IActionResult> ProcessEntry
( DateSpanCreateForm form, DateSpan entry, CancellationToken token )
{
	// A null organization id leaves the entry's existing organization unchanged; only a supplied
	// value overwrites it.
	if( form.OrganizationId is { } organizationId )
		entry.OrganizationId = organizationId;
	// The callback finishes synchronously with Ok, so nothing is awaited here.
	return Task.FromResult( Ok );
}

public
Task<IActionResult> Delete
( Id id, CancellationToken token ) =>
	DeleteAsync( id );

public async
IAsyncEnumerable<DateSpanModel> Query
( [FromQuery] QueryFilter queryFilter,
	[EnumeratorCancellation] CancellationToken token )
{
	// The holidays are those of the school's organization (the desktop sends the school).
	queryFilter.OrganizationId ??= await GetOrganizationId<galneTra.Academics.Models.Schools.School>( queryFilter.SchoolId );
	IActionResult result =
		await EnsureCanRead( queryFilter.OrganizationId );

	// Each span is mapped and yielded as the service produces it, so results stream without being
	// buffered.
	await foreach( DateSpan entry in
		_schedules.Holidays( queryFilter, token ) )
		yield return
			Map<DateSpan, DateSpanModel>( entry );
}
}
