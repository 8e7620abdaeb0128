/*
 * Builds and sends one bulk SMS batch through a delivery client, and reports product balances from
 * that client. Add gathers recipients from the chosen students, staff, group and track
 * enrollments, and schedules, deduplicates them, and requires that they all resolve to a single
 * organization. It checks that the caller is staff there with write rights, then sends one message
 * per phone number. Schedule recipients get a personalized message built from their mark. The
 * marks collected during the first callback are shared with the second, which attaches a
 * notification to each mark and saves them.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;
using Task = System.Threading.Tasks.Task;
using System.Net;
using galneTra.Data.Templates;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.API;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Telemetry;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.ViewModels.Communication.Deliveries;
using galneTra.Platform.ViewModels.Communication.Deliveries.Details;
using galneTra.Academics.Models.Deliveries;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models;
using galneTra.Portal.ViewModels.Definitions;
using galneTra.Portal.ViewModels.Resources;
using galneTra.Portal.ViewModels.MarketPlace.Inventories;
using Humanizer;
using SmsDeliveryDetails = galneTra.Platform.ViewModels.Communication.Deliveries.Details.SmsDeliveryDetails;
using galneTra.Academics.ViewModels.Studies.Enums;

namespace galneTra.Portal.Sdk.Communication;
[PortalSdk]
public class DeliveryBatchController(DeliveryBatchClient deliveryBatchClient, TemplatesService templates, Factory factory) : ApiController<DeliveryBatch, DeliveryBatchModel, DeliveryBatchCreateForm, DeliveryBatchUpdateForm, DeliveryBatchController>(factory)
{
    /// <summary>
    /// Client that receives the assembled batch and returns its correlation id, and also serves the
    /// balance report.
    /// </summary>
    private readonly DeliveryBatchClient _deliveryBatchClient = deliveryBatchClient;
    /// <summary>
    /// Renders placeholder templates in the SMS body for schedule mark recipients.
    /// </summary>
    private readonly TemplatesService _templates = templates;

    /// <summary>Create sms deliveries. Staff delivers sms to recipients</summary>
    /// <param name="groupForm">Student and staff body to recipients</param>
    /// <param name="token">A token to cancel operation</param>
    public Task<IActionResult> Add([FromBody] DeliveryBatchCreateForm groupForm, CancellationToken token)
    {
        // Holds marks that have no notification yet; the first callback fills it and the second
        // reads it.
        var marks = new List<Mark>();

        // The first callback fills the new batch entry, sends the SMS and returns Error or Ok; the
        // second callback only acts on the marks collected by the first.
        return AddAsync<DeliveryBatchCreateForm>(groupForm, async entry =>
        {
            // One timestamp for both enrollment queries, so they use the same active-campaign
            // window.
            var utcNow = DateTimeOffset.UtcNow;
            // The form's ids are cast to long so that Contains can be applied to the entity ids
            // inside the queries.
            var studentsIds = groupForm.Students.Select(e => (long) e).ToList();
            var staffIds = groupForm.Staffs.Select(e => (long) e).ToList();
            var groupsIds = groupForm.Groups.Select(e => (long) e).ToList();
            var trackIds = groupForm.Tracks.Select(e => (long) e).ToList();
            var scheduleIds = groupForm.Schedules.Select(e => (long) e).ToList();
            // The set drops exact duplicates of name, phone and organization. For example, a
            // student picked directly and also through their group is texted once.
            var destinations = new HashSet<(string Name, string Phone, long OrganizationId)>();

            var students = await _repository.Of<Student>(true)
                .Where(s => studentsIds.Contains(s.Id))
                .Select(e => new {SchoolId = e.School.OrganizationId, FullName = e.Account.FirstName + " " + e.Account.LastName, Phone = e.Account.Address.Phone}).ToListAsync(token);
            destinations.AddRange(students.Select(e => (e.FullName, e.Phone, e.SchoolId)));
            
            var staffs = await _repository.Of<Staff>(true)
                .Where(s => staffIds.Contains(s.Id))
                .Select(e => new {e.OrganizationId, FullName = e.Account.FirstName + " " + e.Account.LastName, Phone = e.Account.Address.Phone}).ToHashSetAsync(token);
            destinations.AddRange(staffs.Select(e => (e.FullName, e.Phone, e.OrganizationId)));
            
            // Group members count only if their enrollment is Accepted and its campaign strictly
            // contains the current time.
            var selectedGroups = await _repository.Of<Enrollment>(true)
                .Where(s => groupsIds.Contains(s.Group.Id) 
                            && s.Status == EnrollmentStatus.Accepted 
                            && s.Campaign.StartOn < utcNow && s.Campaign.EndsOn > utcNow
                )
                .Select(e => new {SchoolId = e.Group.Track.School.OrganizationId, FullName = e.Student.Account.FirstName + " " + e.Student.Account.LastName, Phone = e.Student.Account.Address.Phone})
                .ToHashSetAsync(token);
            destinations.AddRange(selectedGroups.Select(e => (e.FullName, e.Phone, e.SchoolId)));
            
            // This matches the group query, but it selects by the group's track instead of the
            // group.
            var selectedTracks = await _repository.Of<Enrollment>(true)
                .Where(s => trackIds.Contains(s.Group.TrackId) 
                            && s.Status == EnrollmentStatus.Accepted 
                            && s.Campaign.StartOn < utcNow && s.Campaign.EndsOn > utcNow
                )
                .Select(e => new {SchoolId = e.Group.Track.School.OrganizationId, FullName = e.Student.Account.FirstName + " " + e.Student.Account.LastName, Phone = e.Student.Account.Address.Phone})
                .ToHashSetAsync(token);
            destinations.AddRange(selectedTracks.Select(e => (e.FullName, e.Phone, e.SchoolId)));

            // Marks are loaded with their notification and student, and the activity with its
            // school. The loop below reads these without further queries.
            var selectedSchedules = await _repository.Of<Schedule>(true)
                .Include(e => e.Marks).ThenInclude(e => e.Notification)
                .Include(e => e.Marks).ThenInclude(e => e.Student)
                .Include(e => e.Activity).ThenInclude(e => e.School)
                .Where(s => scheduleIds.Contains(s.Id))
                .ToHashSetAsync(token);
            
            // Recipients with blank phones still count here. Two students from different schools
            // give a count of 2 and an error, and nothing selected gives 0.
            var organizationIds = destinations.Select(e => e.OrganizationId).Union(selectedSchedules.Select(e => e.Activity.School.OrganizationId)).Distinct().ToHashSet();
            if (organizationIds.Count > 1)
                return Error(R.All_students_and_staff_must_belong_to_the_same_school_);
            if (organizationIds.Count == 0)
                return Error(PortalLang.No_recipient_found);
            
            var accountId = _account.Id;
            // Only one organization id remains at this point, so it is taken from the set.
            var organization = await _repository.Of<Organization>(true).FirstAsync(organizationIds.First(), token);
            // The current account must have a staff record in that organization. That record
            // becomes the batch sender.
            var staff = await _repository.Of<Staff>(true).FirstAsync(
                e => e.AccountId == accountId
                && e.OrganizationId == organization.Id, token);
            await _authz.EnsureCanWrite<DeliveryBatch>(organization.Id, null, token);
            entry.StaffId = staff.Id;
            entry.Name = Lang.Send_Sms;
            entry.ProductNumber = "sms";
            
            var sendPhoneSms = new DeliveryBatchCreateForm
            {
                StaffId = staff.Id,
                ProductNumber = entry.ProductNumber,
                SmsDetails = new SmsDeliveryDetails
                {
                    Body = groupForm.SmsDetails?.Body,
                },
            };

            // Destinations without a phone are skipped. Each remaining one gets the raw body, with
            // no template rendering.
            foreach (var destination in destinations.Where(e => !string.IsNullOrWhiteSpace(e.Phone))) 
            {
                sendPhoneSms.Items.Add(new DeliveryItemCreateForm
                {
                    SmsDetails = new SmsDeliveryDetails()
                    {
                        Body = groupForm.SmsDetails?.Body,
                        PhoneNumber = destination.Phone,
                    }
                });
            }

            foreach (var deliverySchedule in selectedSchedules)
            {
                // The name is overwritten on each pass, so with several schedules the last one's
                // name is kept.
                entry.Name = string.Format(PortalLang.Add__0__of__1__on__2_dd_MMM_yy_, deliverySchedule.Activity.Name.Titleize(), deliverySchedule.Discipline.Name.ToLower(), deliverySchedule.RRule.StartOn);
                // Only marks without a notification are texted and later notified, so running this
                // again for the same schedule skips students already notified.
                var scheduleMarks = deliverySchedule.Marks.Where(e => e.Notification is null).ToList();
                marks.AddRange(scheduleMarks);

                // The maximum grade comes from the grading system reached through the discipline's
                // first course.
                var discipline = await _repository.Of<Discipline>(true).Where(e => e.Id == deliverySchedule.DisciplineId).Select(x => x.Courses.First().Group.Track.EducationSystem.GradingSystem.Max).FirstAsync(token);
                // Students whose account phone is blank are left out of the SMS but stay in marks,
                // so they still get a notification.
                foreach (var mark in scheduleMarks.Where(e => !string.IsNullOrWhiteSpace(e.Student.Account.Address.Phone)))
                {
                    sendPhoneSms.Items.Add(new DeliveryItemCreateForm
                    {
                        SmsDetails = new SmsDeliveryDetails()
                        {
                            Body = _templates.Render(groupForm.SmsDetails?.Body, [
                                new(Lang.FirstName.ToLower(), mark.Student.Account.FirstName.ToLower()),
                                new(R.Discipline.ToLower(), deliverySchedule.Discipline.Name.ToLower()),
                                new(R.Activity.ToLower(), deliverySchedule.Activity.Name.ToLower()),
                                new(Lang.Date.ToLower(), $"{deliverySchedule.RRule.StartOn.GetValueOrDefault():ddd dd MMM}"),
                                new(R.Score.ToLower(), $"{mark.Score:F2}"),
                                new(R.Max_Grade.ToLower(), discipline.ToString()),
                                new(R.School_Name.ToLower(), organization.Name),
                            ]),
                            PhoneNumber = mark.Student.Account.Address.Phone,
                        }
                    });
                }
            }

            // Uses the entry name, or falls back to the send label with the current UTC time.
            sendPhoneSms.Name = entry.Name ?? $"{Lang.Send_Sms} {DateTimeOffset.UtcNow:f}";
            if (!sendPhoneSms.Items.Any())
                return Error(PortalLang.No_recipient_found);
            try
            {
                // The unit count is set before sending, so a failed call still records how many
                // messages were attempted.
                entry.UnitCount = sendPhoneSms.Items.Count;
                if (sendPhoneSms.Items.Count > 0)
                    entry.CorrelationId = await _deliveryBatchClient.Add(sendPhoneSms, token);
            }
            catch (Error e)
            {
                // On failure every item is counted as failed, and the error is stored on the
                // entry.
                entry.Error = e;
                entry.OrderFailed = sendPhoneSms.Items.Count;
                // An Unauthorized status gets a message asking the user to create an account on
                // the portal and connect first.
                if (e.Status == HttpStatusCode.Unauthorized)
                    return Error(R.You_are_not_connected_to_the_SMS_gateway,
                        string.Format(R.Please_create_an_account_on__0__then_connect__1__first_, SdkSetting.Uri.With("/portal"), Lang.AppName));
                return e;
            }

            return Ok;
        }, async delivery =>
        {
            if (marks.Any())
            {
                var utcNow = DateTimeOffset.UtcNow;
                foreach (var mark in marks)
                {
                    // Each mark gets one notification stamped with the same send time. It records
                    // a processed Add operation named after the delivery.
                    mark.Notification = new Notification
                    {
                        AccountId = mark.Student.Account.Id,
                        SmsSentOn = utcNow,
                        Operation = new Operation
                        {
                            Name = delivery.Name,
                            Entity = mark.Kind(),
                            EntityId = mark.Id,
                            State = ActionState.Processed,
                            Action = EntityAction.Add,
                        }
                    };
                }

                // Persists the new notifications so that these marks are excluded next time.
                await _repository.Of<Mark>(true).UpdateAsync(marks, token);
            }
            
            return Ok;
        });
    }

    /// <summary>Retrieve all products and their balance</summary>
    public IAsyncEnumerable<InventoryBalance> Report([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        // Streams balances from the client. If it fails, the handler logs the exception and
        // returns false.
        return _deliveryBatchClient.Report(token).Catch<InventoryBalance>(e =>
        {
            _logger.Error(e);
            return false;
        }, token);
    }
}
