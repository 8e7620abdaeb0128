/*
 * Serves API actions for class groups, building on the base controller's add, get, update and
 * delete helpers and on the shared `_repository` and `_authz` members. Writes go through a
 * callback that the base helper runs against the entry. Each callback either returns an `Error` or
 * finishes with `OkAsync()`. Read actions stream their results as `IAsyncEnumerable`, mapping each
 * entity to a view model with `Map`. The per-track views gather every group of a track before
 * yielding it and leave out tracks that end up with no groups.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using galneTra.Platform.API;
using System.Threading;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Groups.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.ViewModels.Branches.Groups;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.Standard;
using galneTra.Platform.Models;

using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.JsonPatch;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Admissions.Enrollments;
using galneTra.Platform.Authorization.Scopes;
using galneTra.Platform.Standard.Extensions; 
using galneTra.Platform.Models.Groups;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Security.Authorization.Scopes;
using galneTra.Platform.ViewModels.Announcements.Forms;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Campaigns;

namespace galneTra.Academics.Studies.Groups;

public partial class GroupController : ApiController<Group, GroupModel, GroupController>
{
	public GroupController(Factory factory) : base(factory)
	{
	}

	// # Conditions

	public async Task<bool> CanAddEnrolls(Id groupId, CancellationToken token)
	{
		// The outer `await` yields the task built by `Then` from the group lookup, and the inner
		// `await` gets the `bool` from `CanWrite<Enrollment>`. A group with no `Track` passes a
		// null school id.
		return await await _repository.Of<Group>(lazyLoad: true).WithLazyLoading(true).FirstOrDefaultAsync(groupId, token)
			.Then(e => e == null ? Task.FromResult(false) : _authz.CanWrite<Enrollment>(e.Track?.SchoolId, token));
	}

	// # Creational

	public Task<IActionResult> Add(CreateGroupForm form, CancellationToken token)
	{
		return AddAsync(form, async e =>
		{
			// Looks up the track named in the form so the new group can take its `Metadata`.
			Track track = await _repository.Of<Track>()
				.FirstOrDefaultAsync(e => e.Id == form.TrackId, token);

			if (track == null)
			{
				return Error(Lang.No_track_found);
			}

			e.Metadata = track.Metadata;

			// The callback returns null when there is no error to report, as `Update` and `Delete`
			// return `Error(...)` on failure.
			return null;
		});
	}

	// ! Retrieval :: Complete

	public Task<GroupModel> Get(Id id, CancellationToken token)
	{
		// Includes `Track` so it is loaded with the group before mapping.
		return GetAsync<GroupModel>(id, e => e.Include(e => e.Track));
	}

	// ! Mutational

	public Task<IActionResult> Update(
		Id id,
		[FromBody] JsonPatchDocument<UpdateGroupForm> patchDocument,
		CancellationToken token)
	{
		return UpdateAsync(id, patchDocument, async (entry, _) =>
		{
			// # initialize

			string name = entry.Name;

			// The name is checked first because the following lines copy it as a fallback, so a
			// blank name would otherwise spread into `Number` and `Description`.
			if (name.IsBlank())
			{
				return Error(Lang.Group_name_can_not_be_empty);
			}

			// Blank fields are filled from the name; for example, name "7A" with an empty `Number`
			// and `Description` sets both to "7A".
			entry.Number = entry.Number.IsBlank() ? name : entry.Number;
			entry.Description = entry.Description.IsBlank() ? name : entry.Description;
			// Only a `Level` left at its default of 0 is replaced with 1; any other value is kept.
			entry.Level = entry.Level == default ? 1 : entry.Level;

			return await OkAsync();
		});
	}

	public Task<IActionResult> Delete(Id id, CancellationToken token)
	{
		return DeleteAsync(id, async (entry, _) =>
		{
			// # initialize

			DateTimeOffset utcNow = DateTimeOffset.UtcNow;

			// # arrest

			int enrolledStudents = entry.Enrollments.Count(e
				=> e.DeletedOn == null &&
				   e.Status == EnrollmentStatus.Enrolled &&
				   e.Campaign.EndsOn > utcNow);

			// Only enrollments that are not soft-deleted, have `Enrolled` status and belong to a
			// campaign ending after now block deletion. Enrollments in campaigns that have already
			// ended are ignored.
			if (enrolledStudents > 0)
			{
				// With 3 such enrollments, the message is formatted with 3 in place of {0}.
				return Error(string.Format(Lang.GroupsService_Can_not_delete_group__because__0__students_are_currently_enrolled_to_it_, enrolledStudents));
			}

			return await OkAsync();
		});
	}

	// ! Collection

	public async IAsyncEnumerable<GroupModel> By(
		Id? schoolId,
		Id? campaignId,
		Id? trackId,
		Id? groupId,
		Id? invoiceItemId,
		DateTimeOffset? startOn,
		DateTimeOffset? endsOn,
		[EnumeratorCancellation] CancellationToken token)
	{
		// # initialize

		(startOn, endsOn) = Normalize(startOn, endsOn);

		// # discover

		IQueryable<Group> enumerable = _repository.Of<Group>(lazyLoad: true).WithLazyLoading(true)

			.By(schoolId: schoolId, campaignId: campaignId, trackId: trackId, groupId: groupId, invoiceItemId, startOn, endsOn)

			.OrderBy(e => e.Track.Name)
			.ThenBy(e => e.Level);

		// # contemplate

		await using IAsyncEnumerator<Group> enumerator = enumerable.AsAsyncEnumerable().GetAsyncEnumerator(token);

		// The enumerator was created with `token`, and the token is checked again after each row,
		// before mapping.
		while (await enumerator.MoveNextAsync())
		{
			Group entry = enumerator.Current;

			// A cancellation that arrives mid-stream stops the loop quietly instead of throwing.
			if (token.IsCancellationRequested) break;

			yield return Map<GroupModel>(entry);
		}
	}


	/// <summary>
	/// Yields at most one campaign: the one `GetCampaign()` returns for the group.
	/// </summary>
	public async IAsyncEnumerable<CampaignModel> Campaigns(
		Id groupId,
		[EnumeratorCancellation] CancellationToken token)
	{
		// # initialize

		Group group = await _repository.Of<Group>().OrganizeFor<Group>()
			.FirstOrDefaultAsync(e => e.Id == groupId, token);

		if (group == null || token.IsCancellationRequested) yield break;

		yield return Map<CampaignModel>(group.GetCampaign());
	}


	/// <summary>
	/// The filtering runs in memory over the group's loaded `Enrollments` collection, not as a
	/// database query.
	/// </summary>
	public async IAsyncEnumerable<EnrollmentModel> Enrolled(
		Id groupId,
		Id campaignId,
		[System.Runtime.CompilerServices.EnumeratorCancellation]
		CancellationToken token)
	{
		// # initialize

		Campaign campaign = await _repository.Of<Campaign>().FirstOrDefaultAsync(e
			=> e.Id == campaignId, token);

		Group group = await _repository.Of<Group>().FirstOrDefaultAsync(e
			=> e.Id == groupId, token);

		// Cancellation after the two lookups ends the stream with no items.
		if (campaign == null || group == null || token.IsCancellationRequested) yield break;

		// # discover

		var enumerable = group.Enrollments.AsTask()

			.Then(e => e.Where(e
				=>
				e.Status == EnrollmentStatus.Enrolled &&
				e.Enrollee != null && e.Enrollee.DeletedOn == null &&
				e.StartedOn <= campaign.EndsOn
			))

			.Then(e => e.OrderBy(e => e.Enrollee.Given));

		// # contemplate

		IEnumerator<Enrollment> enumerator = (await enumerable).GetEnumerator();

		// The filter keeps enrolled rows whose enrollee exists and is not deleted and whose start
		// is on or before the campaign's end. For example, a campaign ending 30 June excludes an
		// enrollment starting 1 July. Results are sorted by `Enrollee.Given`.
		while (enumerator.MoveNext())
		{
			Enrollment entry = enumerator.Current;

			if (token.IsCancellationRequested) break;

			yield return Map<EnrollmentModel>(entry);
		}
	}


	public async IAsyncEnumerable<TrackGroupsModel> GroupThree(
		Id schoolId,
		Id? campaignId,
		[System.Runtime.CompilerServices.EnumeratorCancellation]
		CancellationToken token)
	{
		// Tracks of the school, filtered by the campaign when one is given, are loaded into a list
		// sorted by name before any group is read.
		var enumerableBranches = _repository.Of<Track>(lazyLoad: true)

			.By(schoolId: schoolId, campaignId: campaignId)

			.OrderBy(e => e.Name)
			.ToListAsync(token);

		IEnumerator<Track> branchEnumerator =
			(await enumerableBranches).GetEnumerator();

		while (branchEnumerator.MoveNext())
		{
			Track track = branchEnumerator.Current;

			TrackGroupsModel trackGroupsModel = new TrackGroupsModel();
			trackGroupsModel.CampaignId = campaignId;
			trackGroupsModel.SchoolId = schoolId;
			trackGroupsModel.TrackId = track.Id;
			trackGroupsModel.TrackName = track.Name;

			#region # Groups

			// All groups for this track are collected into `Groups` before the model is yielded,
			// so each item is complete.
			IAsyncEnumerable<GroupModel> enumerableGroups = GetGroups(track.Id, token);
			var enumeratorForGroups = enumerableGroups.GetAsyncEnumerator();
			while (await enumeratorForGroups.MoveNextAsync())
			{
				trackGroupsModel.Groups.Add(enumeratorForGroups.Current);
			}

			#endregion


			// > process :: complete;

			if (!trackGroupsModel.Groups.Any()) continue;

			// Cancellation is checked once per track, after its groups have been gathered.
			if (token.IsCancellationRequested) break;

			yield return trackGroupsModel;
		}
	}

	/// <summary>
	/// Mirrors `GroupThree`, but the tracks come from the staff member's `Tracks`, the school id
	/// comes from the staff record, and groups come from `GetStaffGroups` for that staff member.
	/// </summary>
	public async IAsyncEnumerable<TrackGroupsModel> StaffGroupThree(
		Id staffId,
		Id? campaignId,
		[System.Runtime.CompilerServices.EnumeratorCancellation]
		CancellationToken token)
	{
		Staff staff = await _repository.Of<Staff>().FirstOrDefaultAsync(e
			=> e.Id == staffId, token);

		if (staff == null) yield break;

		IEnumerator<Track> branchEnumerator = (await staff.Tracks.AsTask())
			.GetEnumerator();

		while (branchEnumerator.MoveNext())
		{
			Track track = branchEnumerator.Current;

			TrackGroupsModel trackGroupsModel = new TrackGroupsModel();
			trackGroupsModel.CampaignId = campaignId;
			trackGroupsModel.SchoolId = staff.SchoolId;
			trackGroupsModel.TrackId = track.Id;
			trackGroupsModel.TrackName = track.Name;

			#region # Groups

			// `track.Id` is wrapped in a new `Id` for the `trackId` argument.
			IAsyncEnumerable<GroupModel> enumerableGroups = GetStaffGroups(
				trackId: new Id(track.Id), staffId: staffId, token);
			var enumeratorForGroups = enumerableGroups.GetAsyncEnumerator();
			while (await enumeratorForGroups.MoveNextAsync())
			{
				trackGroupsModel.Groups.Add(enumeratorForGroups.Current);
			}

			#endregion


			// > process :: complete;

			if (!trackGroupsModel.Groups.Any()) continue;

			if (token.IsCancellationRequested) break;

			yield return trackGroupsModel;
		}
	}


	/// <summary>
	/// Before listing the track's other groups, this gathers the ids of groups whose migration
	/// entries point to `groupId`. That list is passed on, together with `skip` and `take`, to
	/// `TrackGroupeesExcept`.
	/// </summary>
	public async IAsyncEnumerable<GroupModel> TrackGroupsExcept(
		Id trackId,
		Id groupId,
		int skip,
		int take,
		[System.Runtime.CompilerServices.EnumeratorCancellation]
		CancellationToken token)
	{
		// # step :: migrants

		var migranteeGroupeeIdList = await _repository.Of<MigrationEntry>().AsNoTracking()
			.Where(e => e.NewGroupId == groupId)
			.Select(e => e.OldGroupId)
			.ToListAsync(token);

		// # discover

		IAsyncEnumerator<GroupModel> groupeeEnumerator = TrackGroupeesExcept(
				trackId: trackId, skip: skip, take: take, groupId: groupId,
				groupIdList: migranteeGroupeeIdList, token: token)

			.GetAsyncEnumerator(cancellationToken: token);

		#region # Determination.

		// Items are passed through unchanged, and the loop stops when cancellation is requested.
		while (await groupeeEnumerator.MoveNextAsync())
		{
			GroupModel groupee = groupeeEnumerator.Current;

			if (token.IsCancellationRequested) break;

			yield return groupee;
		}

		#endregion
	}
	
	/// <summary>
	/// Returns every track except the group's own track. If `groupId` matches no group, the
	/// subquery is empty and all tracks are returned.
	/// </summary>
	public async IAsyncEnumerable<TrackModel> TracksExcept(
		Id groupId,
		[System.Runtime.CompilerServices.EnumeratorCancellation]
		CancellationToken token)
	{
		// The set difference is part of a single query. The result is materialized into a list
		// before mapping begins.
		IEnumerator<galneTra.Platform.Models.Groups.Track> enumerable = (await _repository.Of<galneTra.Platform.Models.Groups.Track>()
				.Except(_repository.Of<Group>().Where(e => e.Id == groupId).Select(e => e.Track))
				.ToListAsync(token))
			.GetEnumerator();

		while (enumerable.MoveNext())
		{
			if (token.IsCancellationRequested) break;

			yield return Map<TrackModel>(enumerable.Current);
		}
	}
}
