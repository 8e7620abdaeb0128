/*
 * Sends SMS messages through the gateway client and reports gateway balances. Add turns a form's
 * student, staff, group, track and schedule ids into one gateway delivery request. It resolves
 * every recipient to a phone number, checks that all recipients share one school, and checks the
 * caller's right to write deliveries there. AddAsync receives two callbacks. The first fills the
 * entry and calls the gateway; it also collects the un-notified schedule marks in a local list.
 * The second reads that list and stamps each mark with a notification tied to the delivery, so it
 * must run after the first or it finds no marks.
 */
using galneTra.Platform.Extensions;
using galneTra.Platform.Extensions.Communication.SmsWorks.Models.Deliveries;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Services.Http;
using galneTra.Platform.Telemetry;
using galneTra.Cms.Standard;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.API;
using galneTra.Platform.Extensions.Communication.Libray.Information;
using galneTra.Platform.Extensions.Communication.SmsWorks.Models.Deliveries.Items;
using galneTra.Platform.Extensions.Communication.SmsWorks.Models.Inventories;
using galneTra.Platform.Extensions.Communication.SmsWorks.SDK;
using galneTra.Platform.Models.Examinations;
using galneTra.Platform.Models.Finances.Subscriptions;
using galneTra.Platform.Models.Indentifier;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.ActionFilters;
using galneTra.Platform.Standard.Constructs.Api;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Extensions.Web;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Configuration;
using galneTra.Platform.Standard.Models.EventArgs;
using galneTra.Platform.Standard.Models.Infractions;
using galneTra.Platform.Standard.Models.Routing;
using galneTra.Platform.Standard.Models.Writables;
using galneTra.Platform.Standard.Services.Implementation.InMemory;
using galneTra.Platform.Standard.Services.Notifications;
using galneTra.Platform.Standard.Services.Resolvers;
using galneTra.Platform.Standard.Services.V1;
using galneTra.Platform.Ui.Presentation.Client;
using galneTra.Platform.Ui.Presentation.Models;
using galneTra.Platform.Ui.Presentation.Models.Pwa;
using galneTra.Platform.Ui.Presentation.Models.Reader;
using galneTra.Platform.Ui.Presentation.Services;
using galneTra.Platform.Ui.Presentation.Services.Implementations;
using galneTra.Platform.ViewModels.Authentication;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Item;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;
using galneTra.Platform.ViewModels.MarketPlace.Inventories;
using galneTra.Platform.ViewModels.MarketPlace.Packages;
using galneTra.Platform.ViewModels.MarketPlace.Registrations;
using galneTra.Platform.ViewModels.MarketPlace.Systems;
using galneTra.Cms.Globalization;
using Humanizer;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Cms.Sdk.Communication;

/// <summary>
/// Delivery endpoints built on the shared ApiController; _repository, _account, _authz and _logger
/// come from that base class.
/// </summary>
public class DeliveryController : ApiController<Delivery, DeliveryModel, CreateDeliveryForm, UpdateDeliveryForm, DeliveryController>
{
    /// <summary>
    /// Read through the static CmsSdkSetting.Uri when building the gateway sign-up hint in Add.
    /// </summary>
    private readonly ISetting<CmsSdkSetting> _cmsSdkSetting;
    /// <summary>
    /// Client for the SMS gateway: Add submits a delivery and returns its correlation id, and
    /// Report streams balances.
    /// </summary>
    private readonly DeliveryClient _deliveryClient;
    /// <summary>
    /// Fills placeholders in schedule-mark messages with per-student values.
    /// </summary>
    private readonly Data.Templates.TemplatesService _templates;

    public DeliveryController(DeliveryClient deliveryClient, Data.Templates.TemplatesService templates, ISetting<CmsSdkSetting> cmsSdkSetting, Factory factory)
        : base(factory)
    {
        _deliveryClient = deliveryClient;
        _templates = templates;
        _cmsSdkSetting = cmsSdkSetting;
    }

    /// <summary>
    /// Builds one gateway delivery from every recipient kind in the form. For schedules, it later
    /// flags the marks it messaged as notified. Recipients are not deduplicated: a student listed
    /// directly and also enrolled in a chosen group gets two items.
    /// </summary>
    public async Task<IActionResult> Add([FromBody] CreateDeliveryForm form, CancellationToken token)
    {
        // Shared between the two callbacks: filled while schedules are expanded, consumed once the
        // delivery exists.
        var marks = new List<Mark>();
        return await AddAsync(form,
                                        async entry => {
                                            // Ids are copied into lists of long so the Contains
                                            // filters below compare against long keys.
                                            var studentsIds = form.Students.Select(s => (long)s).ToList();
                                            var staffIds = form.Staffs.Select(s => (long)s).ToList();
                                            var groupsIds = form.Groups.Select(s => (long)s).ToList();
                                            var trackIds = form.Tracks.Select(s => (long)s).ToList();
                                            var scheduleIds = form.Schedules.Select(s => (long)s).ToList();
                                    
                                            var students = await _repository.Of<Student>()
                                                .Where(s => studentsIds.Contains(s.Id))
                                                .ToListAsync(token);
                                            var staffs = await _repository.Of<Staff>()
                                                .Where(s => staffIds.Contains(s.Id))
                                                .ToListAsync(token);
                                    
                                            // Track is included because the school check reads
                                            // Track.SchoolId for each group.
                                            var deliveryGroups = await _repository.Of<Group>()
                                                .Include(e => e.Track)
                                                .Where(s => groupsIds.Contains(s.Id))
                                                .ToListAsync(token);
                                            var deliveryTracks = await _repository.Of<Track>()
                                                .Where(s => trackIds.Contains(s.Id))
                                                .ToListAsync(token);
                                            // Marks are loaded with their Notification and
                                            // Student. The Notification filter and the per-mark
                                            // phone numbers and template values need them.
                                            var deliverySchedules = await _repository.Of<Schedule>()
                                                .Include(e => e.Marks)
                                                .ThenInclude(e => e.Notification)
                                                .Include(e => e.Marks)
                                                    .ThenInclude(e => e.Student)
                                                .Where(s => scheduleIds.Contains(s.Id))
                                                .ToListAsync(token);

                                            // Collects the school of every resolved recipient:
                                            // groups through their track, schedules through their
                                            // activity. Ids that matched nothing add no school.
                                            var schoolsIds = students.Select(s => s.SchoolId)
                                                .Union(staffs.Select(s => s.SchoolId))
                                                .Union(deliveryGroups.Select(e=>e.Track.SchoolId))
                                                .Union(deliveryTracks.Select(e=>e.SchoolId))
                                                .Union(deliverySchedules.Select(e=>e.Activity.SchoolId))
                                                .Distinct()
                                                .ToList();
                                    
                                            // Mixed schools are rejected before anything is sent.
                                            // For example, a student of school 3 and a track of
                                            // school 5 give {3, 5}, so the request fails.
                                            if (schoolsIds.Count() > 1)
                                            {
                                                return Error(galneTra.Platform.Geo.Standard.Lang.All_students_and_staff_must_belong_to_the_same_school_);
                                            } 
                                    
                                            if (!schoolsIds.Any())
                                            {
                                                return Error(CmsLang.No_recipient_found);
                                            }

                                            // The caller's account decides which staff record
                                            // signs the delivery.
                                            var accountId = _account.Id;
                                    
                                            var school = await _repository.Of<School>()
                                                .FirstAsync(schoolsIds.First(), token);
                                    
                                            // The sender must be a staff member of the recipients'
                                            // school; the lookup matches both the account and that
                                            // school.
                                            var staff = await _repository.Of<Staff>()
                                                .FirstAsync(e => e.AccountId == accountId && e.SchoolId == school.Id, token);

                                            // The write check runs before any message is built or
                                            // sent.
                                            await _authz.EnsureCanWrite<DeliveryItem>(school.Id, token);
                                    
                                            entry.StaffId = staff.Id;
                                            // Placeholder name only; the loops below overwrite it
                                            // with the last recipient they visit.
                                            entry.Name = galneTra.Platform.Geo.Standard.Lang.Send_Sms;
                                            entry.ProductNumber = "sms";
                                            // One timestamp shared by the group and track
                                            // enrollment filters, so both use the same window.
                                            var utcNow = DateTimeOffset.UtcNow;
                                            // The request actually sent to the gateway. The
                                            // incoming form supplies only the ids and the body
                                            // text, and the body is copied unchanged for students,
                                            // staff, groups and tracks.
                                            var createdDeliveryUnit = new CreateDeliveryForm()
                                            {
                                                StaffId = staff.Id,
                                                ProductNumber = entry.ProductNumber,
                                                SmsDetails = new SmsDeliveryDetails(){ Body = form.SmsDetails?.Body }
                                            };

                                            foreach (var unit in students)
                                            {
                                                // Each loop overwrites entry.Name. The final name
                                                // comes from the last item of the last non-empty
                                                // kind, in the order students, staff, groups,
                                                // tracks, schedules. A form with two students and
                                                // one group ends up named after the group.
                                                entry.Name = unit.Account.FullName;
                                                createdDeliveryUnit.Items.Add(new CreateDeliveryItemForm()
                                                {
                                                    SmsDetails = new SmsDeliveryDetails()
                                                        { Body = form.SmsDetails?.Body, PhoneNumber = unit.Account.Address.Phone }
                                                });
                                            }
                                    
                                            foreach (var unit in staffs)
                                            {
                                                entry.Name = unit.Account.FullName;
                                                createdDeliveryUnit.Items.Add(new CreateDeliveryItemForm()
                                                {
                                                    SmsDetails = new SmsDeliveryDetails(){ Body = form.SmsDetails?.Body, PhoneNumber = unit.Account.Address.Phone }
                                                });
                                            } 
                                            foreach (var deliveryGroup in deliveryGroups)
                                            {
                                                entry.Name = deliveryGroup.Name;
                                                // One query per group. It keeps only accepted
                                                // enrollments whose campaign strictly contains now
                                                // (StartOn < now < EndsOn). An enrollment whose
                                                // campaign ends exactly now is excluded.
                                                var enrollments = await _repository.Of<Enrollment>()
                                                    .Include(e=>e.Student)
                                                    .Where(e=>
                                                        e.GroupId == deliveryGroup.Id &&
                                                        e.Status == EnrollmentState.Accepted &&
                                                        e.Campaign.StartOn < utcNow &&
                                                        e.Campaign.EndsOn > utcNow
                                                    ).ToListAsync(token);
                                                foreach (var enrollment in enrollments)
                                                {
                                                    createdDeliveryUnit.Items.Add(new CreateDeliveryItemForm()
                                                    {
                                                        SmsDetails = new SmsDeliveryDetails(){ Body = form.SmsDetails?.Body, PhoneNumber = enrollment.Student.Account.Address.Phone }
                                                    });
                                                }
                                            } 
                                    
                                            foreach (var deliveryTrack in deliveryTracks)
                                            {
                                                entry.Name = deliveryTrack.Name;
                                    
                                                // Tracks expand through their groups' TrackId, so
                                                // every group of the track contributes. The
                                                // enrollment and campaign rules match the group
                                                // branch.
                                                var enrollments = await _repository.Of<Enrollment>()
                                                    .Include(e=>e.Student)
                                                    .Where(e=>
                                                        e.Group.TrackId == deliveryTrack.Id &&
                                                        e.Status == EnrollmentState.Accepted &&
                                                        e.Campaign.StartOn < utcNow &&
                                                        e.Campaign.EndsOn > utcNow
                                                    ).ToListAsync(token);
                                                foreach (var enrollment in enrollments)
                                                {
                                                    createdDeliveryUnit.Items.Add(new CreateDeliveryItemForm()
                                                    {
                                                        SmsDetails = new SmsDeliveryDetails(){ Body = form.SmsDetails?.Body, PhoneNumber = enrollment.Student.Account.Address.Phone }
                                                    });
                                                }
                                            }

                                            foreach (var deliverySchedule in deliverySchedules)
                                            {
                                                // Name shows the activity in title case (Humanizer),
                                                // the discipline in lower case, and the schedule
                                                // start formatted by the localized pattern.
                                                entry.Name =
                                                    string.Format(CmsLang.Add__0__of__1__on__2_dd_MMM_yy_,
                                                        deliverySchedule.Activity.Name.Titleize(),
                                                        deliverySchedule.Discipline.Name.ToLower(),
                                                        deliverySchedule.StartOn);
                                                // Marks that already have a notification are
                                                // skipped, so re-sending a schedule only reaches
                                                // students not yet told.
                                                var scheduleMarks = deliverySchedule.Marks.Where(e => e.Notification == null).ToList(); 
                                                marks.AddRange(scheduleMarks);
                                                // The maximum grade comes from the track of the
                                                // group of the discipline's first course. It is read
                                                // once per schedule and shared by all its marks.
                                                var maxGrade= await _repository.Of<Discipline>()
                                                    .Where(e=>e.Id == deliverySchedule.DisciplineId)
                                                    .Select(e=>e.Courses.First().Group.Track.MaxScore)
                                                    .FirstAsync(token);
                                                    
                                                // Unlike the other kinds, each mark gets its own
                                                // rendered body, built from the form body as a
                                                // template.
                                                foreach (var mark in scheduleMarks)
                                                {
                                                    createdDeliveryUnit.Items.Add(new CreateDeliveryItemForm()
                                                    {
                                                        SmsDetails = new SmsDeliveryDetails()
                                                        {
                                                            Body = _templates.Render(form.SmsDetails?.Body, new List<KeyValue<string, string>>{
                                                                new(galneTra.Platform.Geo.Standard.Lang.FirstName.ToLower(), mark.Student.Account.FirstName.ToLower()), 
                                                                new (galneTra.Platform.Geo.Standard.Lang.Discipline.ToLower(), deliverySchedule.Discipline.Name.ToLower()),
                                                                new (galneTra.Platform.Geo.Standard.Lang.Activity.ToLower(), deliverySchedule.Activity.Name.ToLower()),
                                                                new (galneTra.Platform.Geo.Standard.Lang.Date.ToLower(), deliverySchedule.StartOn.GetValueOrDefault().ToString("ddd dd MMM")),
                                                                new (galneTra.Platform.Geo.Standard.Lang.Score.ToLower(), mark.Score.ToString("F2")),
                                                                new (galneTra.Platform.Geo.Standard.Lang.Max_Grade.ToLower(), maxGrade.ToString()),
                                                                new (galneTra.Platform.Geo.Standard.Lang.School_Name.ToLower(), school.Name),
                                                            }),
                                                            PhoneNumber = mark.Student.Account.Address.Phone
                                                        }
                                                    });
                                                }
                                            }

                                            // The request carries the same final name as the
                                            // entry.
                                            createdDeliveryUnit.Name = entry.Name;

                                            // Stops before calling the gateway when every id
                                            // resolved to nobody, or when every schedule mark was
                                            // already notified.
                                            if (!createdDeliveryUnit.Items.Any())
                                            {
                                                return Error(CmsLang.No_recipient_found); 
                                            }
                                            
                                            try
                                            {
                                                // UnitCount records how many messages were
                                                // requested, whether or not the gateway call
                                                // succeeds.
                                                entry.UnitCount = createdDeliveryUnit.Items.Count;
                                                if (createdDeliveryUnit.Items.Count > 0)
                                                {
                                                    // The gateway's returned id is stored as a long
                                                    // correlation id linking the entry to the gateway
                                                    // delivery.
                                                    entry.CorrelationId = (long)await _deliveryClient.Add(createdDeliveryUnit,
                                                        token);
                                                } 
                                            }
                                            catch (Error ex)
                                            {
                                                // On a gateway error the entry keeps the error and
                                                // counts every item as failed. A rejected request of
                                                // 12 items gives OrderFailed = 12.
                                                entry.Error = ex;
                                                entry.OrderFailed = createdDeliveryUnit.Items.Count;
                                                // Unauthorized means no gateway connection for this
                                                // caller. The reply points to the gateway's
                                                // "/portal" path and asks the user to connect the
                                                // app first.
                                                if (ex.Status == HttpStatusCode.Unauthorized)
                                                {
                                                    return Error(galneTra.Platform.Geo.Standard.Lang.You_are_not_connected_to_the_SMS_gateway,
                                                        string.Format(
                                                            galneTra.Platform.Geo.Standard.Lang.Please_create_an_account_on__0__then_connect__1__first_,
                                                            CmsSdkSetting.Uri.With("/portal"),
                                                            galneTra.Platform.Geo.Standard.Lang.AppName));
                                                }

                                                // Any other gateway error is returned as the
                                                // callback's result.
                                                return ex;
                                            }

                                            return Ok();
                                        },
                                        async delivery => {
                                            // Only schedule deliveries fill marks; other
                                            // deliveries skip the update.
                                            if (marks.Any())
                                            {
                                                // All marks in one delivery share the same
                                                // SmsSentOn.
                                                var utcNow = DateTimeOffset.UtcNow;

                                                foreach (var mark in marks)
                                                {
                                                    // Each new notification links the mark to this
                                                    // delivery by id and name. This is what the
                                                    // Notification == null filter in the schedule branch
                                                    // checks, so these marks are skipped next time.
                                                    mark.Notification = new Notification()
                                                    {
                                                        Name = delivery.Name,
                                                        DeliveryId = delivery.Id,
                                                        PreferenceId = mark.Student.Account.PreferenceId ?? default,
                                                        SmsSentOn = utcNow,
                                                        Operation = new Operation()
                                                        {
                                                            Entity = mark.Kind(),
                                                            EntityId = mark.Id,
                                                            State = ActionState.Submitted,
                                                            Action = EntityAction.Notify
                                                        },
                                                    };
                                                }

                                                // All flagged marks are saved in one UpdateAsync
                                                // call.
                                                await _repository.Of<Mark>()
                                                    .UpdateAsync(marks, token);
                                            }

                                            return Ok();
                                        });
    }

    /// <summary>
    /// Streams the gateway's balance entries to the caller as they arrive.
    /// </summary>
    public IAsyncEnumerable<InventoryBalance> Report(CancellationToken token)
    {
        // Errors raised by the gateway stream go to the handler, which logs them and returns false
        // to Catch.
        return _deliveryClient.Report(token).Catch(e =>
        {
            _logger.Error(e);
            return false;
        }, token);
    }
}
