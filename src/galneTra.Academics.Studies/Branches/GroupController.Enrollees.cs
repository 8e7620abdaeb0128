/*
 * Streams the enrollments of one group in one campaign as EnrollmentModel items. GetEnrollees
 * first reads the campaign's end time, which decides whether only accepted enrollments are
 * returned. It then loads one name-ordered page of enrollments, with their student, group, track,
 * campaign and plan fields, in a single projected query. Each row is rebuilt into an Enrollment
 * entity and passed through Map to produce the model, and the token is checked between items.
 */
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Studies.Enums;
using Forms = galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace galneTra.Academics.Studies.Branches
{
    public partial class GroupController : ApiController<Group, GroupModel, Forms.GroupCreateForm, Forms.GroupUpdateForm, GroupController>
    {
        /// <summary>
        /// Both filter ids come from queryFilter, along with Skip and Take for paging. The token is
        /// bound to the async enumeration, so a token given through WithCancellation also reaches
        /// both queries.
        /// </summary>
        public async IAsyncEnumerable<EnrollmentModel> GetEnrollees(galneTra.Academics.ViewModels.QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
        {
            long? groupId = queryFilter.GroupId;
            long? campaignId = queryFilter.CampaignId;
            // Only the campaign's EndsOn is read, and the result is used solely to decide the
            // status filter below.
            var group = await _repository.Of<Campaign>()
                .Where(e => e.Id == campaignId)
                .Select(e => new { e.EndsOn })
                .FirstOrDefaultAsync(token);
            // With no matching campaign the stream ends empty, before any enrollment query runs.
            if (group is null)
                yield break;
            // For example, a campaign whose EndsOn was yesterday counts as ended, so the query
            // keeps only Accepted enrollments. While the campaign is still running, enrollments of
            // every status are returned.
            var isEnded = group.EndsOn < DateTimeOffset.UtcNow;
            const EnrollmentStatus enrolled = EnrollmentStatus.Accepted;
            // Ordering by first and then last name comes before Skip and Take, so each page is cut
            // from the same sequence. The projection fetches only the listed columns. ToListAsync
            // loads the whole page before the first item is yielded. Plan is null when PlanId is
            // null.
            var enrollees = await _repository.Of<Enrollment>()
                .Where(e => e.GroupId == groupId && e.CampaignId == campaignId && (!isEnded || (e.Status == enrolled)))
                .OrderBy(e => e.Student.Account.FirstName)
                .ThenBy(e => e.Student.Account.LastName)
                .Skip(queryFilter.Skip).Take( queryFilter.Take)
                .Select(e => new
                {
                    e.Id, e.Status, e.Number, e.GroupId, e.CampaignId, e.StudentId, e.PlanId, e.CreatedOn, e.DeletedOn, Student = new
                    {
                        e.Student.Id, e.Student.AccountId, Account = new
                        {
                            e.Student.Account.Id, e.Student.Account.FirstName, e.Student.Account.LastName, e.Student.Account.Email,
                            Biometric = new { FaceId = e.Student.Account.Biometric.FaceId },
                            Address = new { Phone = e.Student.Account.Address.Phone },
                        }
                    },
                    Group = new { e.Group.Id, e.Group.Name, e.Group.Number, Track = new { e.Group.Track.Id, e.Group.Track.Name, e.Group.Track.Number } },
                    Campaign = new { e.Campaign.Id, e.Campaign.Name, e.Campaign.StartOn, e.Campaign.EndsOn },
                    Plan = e.PlanId != null
                        ? new
                        {
                            e.Plan.Id, e.Plan.PaymentPlanId, PaymentPlan = new { e.Plan.PaymentPlan.Id, e.Plan.PaymentPlan.Name }
                        }
                        : null
        }).ToListAsync(token);
            // Items are yielded from the in-memory page, so no database call happens between them.
            foreach (var e in enrollees)
            {
                // A cancellation requested partway through the page stops the stream without
                // throwing.
                if (token.IsCancellationRequested)
                    yield break;
                // The nested objects are always created, so a missing plan or related row becomes
                // an object holding default values rather than null. Map then turns this entity
                // into the model.
                yield return Map<EnrollmentModel>(new Enrollment()
                {
                    Id = e.Id,
                    Status = e.Status,
                    Number = e.Number,
                    GroupId = e.GroupId,
                    CampaignId = e.CampaignId,
                    StudentId = e.StudentId,
                    PlanId = e.PlanId,
                    CreatedOn = e.CreatedOn,
                    DeletedOn = e.DeletedOn,
                    Student = new Student()
                    {
                        Id = e.Student?.Id ?? default,
                        AccountId = e.Student?.AccountId ?? default,
                        Account = new()
                        {
                            Id = e.Student?.Account?.Id ?? default,
                            FirstName = e.Student?.Account?.FirstName,
                            LastName = e.Student?.Account?.LastName,
                            Email = e.Student?.Account?.Email,
                            Biometric = new() { FaceId = e.Student?.Account?.Biometric?.FaceId ?? default },
                            Address = new() { Phone = e.Student?.Account?.Address?.Phone }
                        }
                    },
                    Group = new()
                    {
                        Id = e.Group?.Id ?? default, Name = e.Group?.Name, Number = e.Group?.Number,
                        Track = new() { Id = e.Group?.Track?.Id ?? default, Name = e.Group?.Track?.Name, Number = e.Group?.Track?.Number }
                    },
                    Campaign = new() { Id = e.Campaign?.Id ?? default, Name = e.Campaign?.Name, StartOn = e.Campaign?.StartOn ?? default, EndsOn = e.Campaign?.EndsOn ?? default },
                    Plan = new()
                    {
                        Id = e.Plan?.Id ?? default, PaymentPlanId = e.Plan?.PaymentPlanId ?? default,
                        PaymentPlan = new PaymentPlan()
                        {
                            Id = e.Plan?.PaymentPlan?.Id ?? default, Name = e.Plan?.PaymentPlan?.Name
                        }
                    }
                });
            }
        }
    }
}
