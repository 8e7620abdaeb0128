/*
 * Serves the REST endpoints for groups on top of a generic API controller, overriding browse,
 * delete and patch and adding read-only lists of a group's memberships, campaigns, boards and
 * enrollments. Each list endpoint follows one pattern: it builds a repository query, projects only
 * the needed columns into an anonymous type, loads the whole result with ToListAsync, then
 * rebuilds a partial entity for each row and maps it to a view model as it yields. Cancellation is
 * checked before each item is yielded. Delete and patch add guards in front of the base behaviour:
 * a group with node marks cannot be deleted, and Level and TrackId cannot be patched.
 */
using AutoMapper;
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.Models.Extensions;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Admissions.Applications;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Filters;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Organizations.Rooms;
using galneTra.Academics.ViewModels.Organizations.Terms;
using galneTra.Academics.ViewModels.Students.Enrollments;
using galneTra.Academics.ViewModels.Students.Memberships;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations.Terms;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using MediatR;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;
using static System.Net.HttpStatusCode;

namespace galneTra.Academics.Studies.Branches;

/// <summary>
/// The primary constructor hands the publisher and mapper to the generic base. Members used here
/// but not declared in this class, such as _repository and Map, are inherited from that base.
/// </summary>
public class GroupController(in IPublisher publisher, in IMapper mapper)
	: ApiController<Group, GroupModel, GroupCreateForm, GroupUpdateForm, GroupController>(publisher, mapper)
{
	/// <summary>
	/// Browse Groups
	/// </summary>
	/// <param name="queryFilter">Group search parameters</param>
	/// <param name="token">Cancellation token</param>
	/// <returns>Group Model list</returns>
	[HttpGet]
	public override async IAsyncEnumerable<GroupModel> Browse(QueryFilter? queryFilter = null,
		[EnumeratorCancellation] CancellationToken token = default)
	{
		// Rows are ordered by track name and then by level. The projection limits the SQL to the
		// listed columns plus the track's id, name and school. ToListAsync runs the whole query
		// before the first item is yielded, so the database work finishes before any results
		// stream out.
		var entities = await _repository.Of<Group>().By(queryFilter!)
			.OrderBy(e => e.Track.Name).ThenBy(e => e.Level)
			.Select(e => new
			{
				e.Id, e.Name, e.Number, e.Description, e.Level, e.TrackId, e.IsOpenForAdmission, e.CreatedOn,
				Track = new { e.Track.Id, e.Track.Name, e.Track.SchoolId }
			})
			.ToListAsync(token);

		// Each anonymous row is turned back into a detached Group holding only the projected
		// values. Every other property keeps its default, so the mapper sees nothing beyond these
		// fields.
		foreach (var e in entities)
		{
			// The token is bound through EnumeratorCancellation, so a token passed to the
			// enumerator by the caller arrives here. Breaking ends the sequence quietly, without
			// throwing.
			if (token.IsCancellationRequested)
			{
				break;
			}

			var group = new Group
			{
				Id = e.Id,
				Name = e.Name,
				Number = e.Number,
				Description = e.Description,
				Level = e.Level,
				TrackId = e.TrackId,
				IsOpenForAdmission = e.IsOpenForAdmission,
				CreatedOn = e.CreatedOn,
				Track = new Track
				{
					Id = e.Track.Id,
					Name = e.Track.Name,
					SchoolId = e.Track.SchoolId
				}
			};

			yield return Map<GroupModel>(group);
		}
	}

	[HttpDelete("{id}")]
	public override async Task<IActionResult> Destroy([FromRoute] Id<Group, long> id)
	{
		// The route id goes through an explicit conversion to Id<Term, long> to become the
		// filter's first value. The program id is Empty, and the where clause below binds its
		// GroupId, TermId and ProgramId parameters.
		var filter = new GroupNodeFilter((Id<Term, long>)id, Id<Program, long>.Empty);
		// Node rows are grouped per group and the WorkFlow values in each group are summed. Any
		// nonzero sum counts as existing marks, so the group is kept and a 400 is returned
		// instead.
		if (await _repository.Of<Node>().ByGroupNodeFilter(filter).UsingTerm()
			    .WithWhereClause("X.group_id = @GroupId AND X.term_id = @TermId AND X.program_id = @ProgramId")
			    .GroupBy(e => e.GroupId).AnyAsync(g => g.Sum(e => e.WorkFlow) != 0))
		{
			// Returning here, before the base call, means nothing is deleted when marks exist.
			return BadRequest("Cannot delete a Group with existing marks.");
		}

		// Only groups that pass the marks check reach the base delete.
		return await base.Destroy(id);
	}

	[HttpPatch("{id}")]
	public override async Task<IActionResult> Modify([FromRoute] Id<Group, long> id,
		[FromBody] JsonPatchDocument<GroupUpdateForm> form)
	{
		// These are the only properties a patch may not touch. Every other path in the document
		// passes through to the base.
		var invalidProperties = new List<string>(["Level", "TrackId"]);
		// Paths are compared after trimming slashes, so "/Level" and "Level" both match. The
		// comparison ignores case, matching how the patch itself resolves property names.
		var invalidOperations = form.Operations.Where(o => invalidProperties.Contains(o.path.Trim('/'), StringComparer.OrdinalIgnoreCase)).ToArray();

		// For example, operations on "/level" and "/name" yield one invalid operation. The request
		// is then rejected with "/level cannot be modified."
		if (invalidOperations.Length is not 0)
		{
			// The message lists the paths exactly as the client sent them, before trimming.
			return BadRequest($"{string.Join(", ", invalidOperations.Select(e => e.path))} cannot be modified.");
		}

		// Only documents with no blocked operations get here. A document with any blocked
		// operation is rejected as a whole, so none of its operations are applied.
		return await base.Modify(id, form);
	}


	/// <summary>
	/// Fetch Group Students
	/// </summary>
	/// <param name="groupId">Group Identifier</param>
	/// <param name="queryFilter">Student search parameters</param>
	/// <returns></returns>
	[HttpGet("{groupId}/students", Name = nameof(Group.Students))]
	[ProducesResponseType(TypeOf = typeof(IAsyncEnumerable<MembershipModel>), Status = (int)OK)]
	public async IAsyncEnumerable<MembershipModel> Students([FromRoute] Id<Group, long> groupId,
		QueryFilter? queryFilter = null)
	{
		// This action takes no token parameter, so it uses the request-aborted token. That token
		// fires when the client disconnects.
		var token = HttpContext.RequestAborted;
		// The group condition is added on top of whatever the query filter selects. Ordering is by
		// the student's first name and then by mobile number, and it runs in the database even
		// though FirstName is not among the projected columns.
		var entities = await _repository.Of<Membership>(true).By(queryFilter!)
			.OrderBy(e => e.Student.FirstName).ThenBy(e => e.Student.MobileNumber).Where(e => e.GroupId == groupId)
			.Select(e => new
			{
				e.Id, e.StudentId, e.MembershipType, e.Reason, e.EffectiveFrom, e.EffectiveTo, e.CreatedOn,
				Student = new { e.Student.Id, e.Student.AdmissionNumber, e.Student.Name, e.Student.LastName, e.Student.MobileNumber, e.Student.Status }
			})
			.ToListAsync(cancellationToken: token);

		foreach (var e in entities)
		{
			if (token.IsCancellationRequested)
			{
				yield break;
			}

			// The rebuilt Student carries only the identity, contact and status columns from the
			// projection.
			var membership = new Membership
			{
				Id = e.Id,
				StudentId = e.StudentId,
				MembershipType = e.MembershipType,
				Reason = e.Reason,
				EffectiveFrom = e.EffectiveFrom,
				EffectiveTo = e.EffectiveTo,
				CreatedOn = e.CreatedOn,
				Student = new Student
				{
					Id = e.Student.Id,
					AdmissionNumber = e.Student.AdmissionNumber,
					Name = e.Student.Name,
					LastName = e.Student.LastName,
					MobileNumber = e.Student.MobileNumber,
					Status = e.Student.Status
				}
			};

			yield return Map<MembershipModel>(membership);
		}
	}

	/// <summary>
	/// Fetch Group Campaigns
	/// </summary>
	/// <param name="groupId">Group Identifier</param>
	/// <param name="token">Cancellation token</param>
	/// <returns>Campaign Models</returns>
	[HttpGet("{groupId}/campaigns")]
	[ProducesResponseType(TypeOf = typeof(IAsyncEnumerable<CampaignModel>), Status = (int)OK)]
	public async IAsyncEnumerable<CampaignModel> Campaigns([FromRoute] Id<Group, long> groupId,
		[EnumeratorCancellation] CancellationToken token = default)
	{
		// Unlike the other lists, this one takes no query filter. It returns every campaign of the
		// group, ordered by start date and then by end date.
		var entities = await _repository.Of<Campaign>().Where(e => e.GroupId == groupId)
			.OrderBy(e => e.StartsOn).ThenBy(e => e.EndsOn)
			.Select(e => new
			{
				e.Id, e.GroupId, e.StartsOn, e.EndsOn, e.CreatedOn,
				Group = new { e.Group.Id, e.Group.Name, e.Group.Description }
			})
			.ToListAsync(cancellationToken: token);

		foreach (var e in entities)
		{
			if (token.IsCancellationRequested)
			{
				yield break;
			}

			// The campaign's Group navigation is filled with only the id, name and description
			// read with the row.
			var campaign = new Campaign
			{
				Id = e.Id,
				StartsOn = e.StartsOn,
				EndsOn = e.EndsOn,
				CreatedOn = e.CreatedOn,
				Group = new Group
				{
					Id = e.Group.Id,
					Name = e.Group.Name,
					Description = e.Group.Description
				}
			};

			yield return Map<CampaignModel>(campaign);
		}
	}

	/// <summary>
	/// Fetch Group's Boards
	/// </summary>
	/// <param name="groupId">Group Identifier</param>
	/// <param name="queryFilter">Board search parameters</param>
	/// <returns>Board Models</returns>
	[HttpGet("{groupId}/boards", Name = nameof(Group.Boards))]
	[ProducesResponseType(TypeOf = typeof(IAsyncEnumerable<BoardModel>), Status = (int)OK)]
	public async IAsyncEnumerable<BoardModel> Boards([FromRoute] Id<Group, long> groupId,
		QueryFilter? queryFilter = null)
	{
		var token = HttpContext.RequestAborted;
		// Board rows are ordered by subject name and then by student first name. Each row brings a
		// trimmed student and a trimmed subject.
		var entities = await _repository.Of<Board>().By(queryFilter!).Where(e => e.GroupId == groupId)
			.OrderBy(e => e.Subject.Name).ThenBy(e => e.Student.FirstName)
			.Select(e => new
			{
				e.Id, e.StudentId, e.GroupId, e.SubjectId, e.PointsObtained, e.CreatedOn,
				Student = new { e.Student.Id, e.Student.AdmissionNumber, e.Student.Name, e.Student.LastName, e.Student.MobileNumber, e.Student.Status },
				Subject = new { e.Subject.Id, e.Subject.Name, e.Subject.Code }
			})
			.ToListAsync(cancellationToken: token);

		// The cancellation check and per-row rebuild follow the same pattern as the other list
		// actions.
		foreach (var e in entities)
		{
			if (token.IsCancellationRequested)
			{
				yield break;
			}

			var board = new Board
			{
				Id = e.Id,
				StudentId = e.StudentId,
				GroupId = e.GroupId,
				SubjectId = e.SubjectId,
				PointsObtained = e.PointsObtained,
				CreatedOn = e.CreatedOn,
				Student = new Student
				{
					Id = e.Student.Id,
					AdmissionNumber = e.Student.AdmissionNumber,
					Name = e.Student.Name,
					LastName = e.Student.LastName,
					MobileNumber = e.Student.MobileNumber,
					Status = e.Student.Status
				},
				Subject = new Subject
				{
					Id = e.Subject.Id,
					Name = e.Subject.Name,
					Code = e.Subject.Code
				}
			};

			yield return Map<BoardModel>(board);
		}
	}

	/// <summary>
	/// Fetch Enrollments
	/// </summary>
	/// <param name="groupId">Group Identifier</param>
	/// <param name="queryFilter">Enrollment search parameters</param>
	/// <param name="token">Cancellation token</param>
	/// <returns>Enrollment Model list</returns>
	[HttpGet("{groupId}/enrollments", Name = nameof(Group.Enrollments))]
	[ProducesResponseType(TypeOf = typeof(IAsyncEnumerable<EnrollmentModel>), Status = (int)OK)]
	public async IAsyncEnumerable<EnrollmentModel> Enrollments([FromRoute] Id<Group, long> groupId,
		QueryFilter? queryFilter = null, [EnumeratorCancellation] CancellationToken token = default)
	{
		// Enrollments are matched to the group through Application.Campaign.GroupId rather than a
		// direct column. They are ordered by UpdatedOn ascending, and ties are broken by the
		// newest approval first.
		var entities = await _repository.Of<Enrollment>().By(queryFilter!)
			.Where(e => e.Application!.Campaign.GroupId == groupId)
			.OrderBy(e => e.UpdatedOn).ThenByDescending(e => e.Application!.ApprovedOn)
			.Include(e => e.Student).Select(e => new
			{
				e.Id,
				e.Status,
				e.Reason,
				e.TuitionFee,
				e.OtherFees,
				e.TotalFee,
				e.UpdatedOn,
				e.Discount,
				Student = new { e.Student!.Id, e.Student.AdmissionNumber, e.Student.Name, e.Student.LastName, e.Student.MobileNumber, e.Student.Profile.PhotoUrl, e.Student.Profile.ThumbnailUrl, e.Student.Status },
				Application = new { e.Application.Id, e.Application.ApprovedOn, e.Application.Decision, e.Application.CreatedOn, e.Application.PreferenceNumber, Campaign = new { e.Application.Campaign.Term.StartsOn, e.Application.Campaign.Term.EndsOn, e.Application.Campaign.Group.Id, e.Application.Campaign.Group.IsOpenForAdmission, e.Application.Campaign.Group.Level, e.Application.Campaign.Group.Name, e.Application.Campaign.Group.Track.SchoolId }, Grant = e.Application.Grant! == null ? default! : new { e.Application.Grant!.Id, e.Application.Grant!.ValidFrom, e.Application.Grant!.ValidBefore, e.Application.Grant!.OtpNumber, e.Application.Grant!.MessageToken } },
				InvoicedBy = e.InvoicedBy! == null ? default! : new { e.InvoicedBy!.Id, e.InvoicedBy!.Name, e.InvoicedBy!.LastName, e.InvoicedBy!.MobileNumber }
			})
			.ToListAsync(cancellationToken: token);

		// Grant and InvoicedBy were projected as null when the navigation was missing. The rebuild
		// below keeps them null instead of creating empty objects.
		foreach (var e in entities)
		{
			if (token.IsCancellationRequested)
			{
				yield break;
			}

			// The nested Campaign value in the projection is flat: StartsOn and EndsOn come from
			// the campaign's term, while Id, Level, Name, IsOpenForAdmission and SchoolId come
			// from the group. This is why Group.Id below reads Campaign.Id. The .Value calls
			// require the term to have both dates; a null date throws and ends the sequence at
			// that row.
			var enrollmentModel = new Enrollment
			{
				Id = e.Id,
				Status = e.Status,
				Reason = e.Reason,
				TuitionFee = e.TuitionFee,
				OtherFees = e.OtherFees,
				TotalFee = e.TotalFee,
				UpdatedOn = e.UpdatedOn,
				Discount = e.Discount,
				Student = e.Student is null ? null : new()
				{
					Id = e.Student.Id,
					AdmissionNumber = e.Student.AdmissionNumber,
					Name = e.Student.Name,
					LastName = e.Student.LastName,
					MobileNumber = e.Student.MobileNumber,
					Status = e.Student.Status,
					Profile = new() { PhotoUrl = e.Student.PhotoUrl!, ThumbnailUrl = e.Student.ThumbnailUrl! }
				},
				Application = e.Application is null
					? null
					: new Application
					{
						Id = e.Application.Id,
						Decision = e.Application.Decision,
						ApprovedOn = e.Application.ApprovedOn,
						CreatedOn = e.Application.CreatedOn,
						PreferenceNumber = e.Application.PreferenceNumber,
						Campaign = new Campaign
						{
							StartsOn = e.Application.Campaign.StartsOn!.Value,
							EndsOn = e.Application.Campaign.EndsOn!.Value,
							Group = new Group
							{
								Id = e.Application.Campaign.Id,
								IsOpenForAdmission = e.Application.Campaign.IsOpenForAdmission,
								Level = e.Application.Campaign.Level,
								Name = e.Application.Campaign.Name,
								Track = new Track { SchoolId = e.Application.Campaign.SchoolId }
							}
						},
						Grant = e.Application.Grant is null
							? null
							: new ApplicationGrant
							{
								Id = e.Application.Grant.Id,
								ValidFrom = e.Application.Grant.ValidFrom,
								ValidBefore = e.Application.Grant.ValidBefore,
								OtpNumber = e.Application.Grant.OtpNumber,
								MessageToken = e.Application.Grant.MessageToken
							}
					},
				InvoicedBy = e.InvoicedBy is null ? null :
					new()
					{
						Id = e.InvoicedBy.Id,
						Name = e.InvoicedBy.Name,
						LastName = e.InvoicedBy.LastName,
						MobileNumber = e.InvoicedBy.MobileNumber
					}
			};

			// Each rebuilt enrollment, with its student, application, campaign and invoicer, is
			// mapped to the API model.
			yield return Map<EnrollmentModel>(enrollmentModel);
		}
	}

	/// <summary>
	/// Export Enrollments
	/// </summary>
	/// <param name="groupId">Group Identifier</param>
	/// <param name="queryFilter">Enrollment search parameters</param>
	/// <returns>Enrollment Model list</returns>
	[HttpGet("{groupId}/enrollments/export", Name = nameof(ExportEnrollments))]
	[ProducesResponseType(TypeOf = typeof(IAsyncEnumerable<EnrollmentExportModel>), Status = (int)OK)]
	public async IAsyncEnumerable<EnrollmentExportModel> ExportEnrollments([FromRoute
	] Id<Group, long> groupId, QueryFilter? queryFilter = null)
	{
		// The token comes from the request because the action has no token parameter.
		var token = HttpContext.RequestAborted;
		// The filter and ordering are the same as in Enrollments, so both endpoints list rows in
		// the same order. The projection keeps only the export columns plus the term start and
		// group details.
		var entities = await _repository.Of<Enrollment>().By(queryFilter!)
			.Where(e => e.Application!.Campaign.GroupId == groupId)
			.OrderBy(e => e.UpdatedOn).ThenByDescending(e => e.Application!.ApprovedOn)
			.Include(e => e.Student).Select(e => new
			{
				e.Application!.Campaign.Term.StartsOn,
				Group = new
				{
					e.Application.Campaign.Group.Name,
					e.Application.Campaign.Group.Level,
					e.Application.Campaign.Group.IsOpenForAdmission
				},
				e.Id,
				e.Status,
				e.Reason,
				e.TuitionFee,
				e.OtherFees,
				e.Discount,
				e.TotalFee,
				e.UpdatedOn,
				Student = new
				{
					e.Student!.Id,
					e.Student.AdmissionNumber,
					e.Student.Name,
					e.Student.LastName,
					e.Student.MobileNumber,
					e.Student.Status
				},
				Application = new { e.Application.ApprovedOn, e.Application.Decision },
				InvoicedBy = e.InvoicedBy! == null
					? default!
					: new
					{
						e.InvoicedBy!.Name,
						e.InvoicedBy!.LastName,
						e.InvoicedBy!.MobileNumber
					}
			}).ToListAsync(token);

		// Export models are built directly instead of through the mapper. Because Select on the
		// loaded list is lazy, each model is created only when the loop below pulls it.
		// StartsOn!.Value requires every matched term to have a start date.
		var enrollmentModels = entities.Select(e => new EnrollmentExportModel()
		{
			Id = e.Id,
			Status = e.Status,
			Reason = e.Reason,
			TuitionFee = e.TuitionFee,
			OtherFees = e.OtherFees,
			Discount = e.Discount,
			TotalFee = e.TotalFee,
			UpdatedOn = e.UpdatedOn,
			Student = e.Student is null
				? null
				: new StudentExportModel(e.Student.AdmissionNumber!, e.Student.Name!,
					e.Student.Status!, e.Student.MobileNumber!),
			Application = e.Application is null
				? null
				: new ApplicationExportModel(e.Application.Decision, e.Application.ApprovedOn),
			InvoicedBy = e.InvoicedBy is null
				? null
				: new InvoicedByExportModel(e.InvoicedBy.Name!, e.InvoicedBy.LastName!,
					e.InvoicedBy.MobileNumber!),
			Campaign = new SettlmentModel()
			{
				StartsOn = e.StartsOn!.Value,
				GroupName = e.Group.Name,
				Level = e.Group.Level,
				IsOpenForAdmission = e.Group.IsOpenForAdmission
			}
		});

		// The cancellation check runs before each export row is created and yielded.
		foreach (var enrollmentModel in enrollmentModels)
		{
			if (token.IsCancellationRequested)
			{
				yield break;
			}

			// Rows are yielded one by one after the query is fully loaded, so stopping early only
			// skips the remaining conversions.
			yield return enrollmentModel;
		}
	}
}
