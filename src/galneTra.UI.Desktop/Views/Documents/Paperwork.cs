/*
 * Prints student documents. Each entry point first resolves the student's enrollment level and
 * reloads it when the caller passes none or one without a group. It then checks enrollment or
 * payment status and fetches track, group, campaign, school and logo through one App.Run call. The
 * results go to a document builder that is shown in a PdfViewer. The fees-paid certificate and the
 * tuition reminder test the same finance record with opposite conditions and hand off to each
 * other, so a caller can start from either one. Every method catches exceptions from its own steps
 * and reports them through App.ShowError rather than throwing to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Cms;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Payrolls.Accounts;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Admissions.Enrollments;
using galneTra.Platform.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.Shared;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Payrolls.Accounts;
using galneTra.Platform.ViewModels.Payrolls.Accounts.Forms;
using galneTra.Platform.ViewModels.Schools;
using galneTra.Platform.ViewModels.Schools.Forms;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Export.Pdf.Students;
using galneTra.Platform.WPF.Export.Pdf.Students.Certificates;
using galneTra.Platform.WPF.Export.Pdf.Students.Certificates.Shared;
using Humanizer;
using Microsoft.Extensions.DependencyInjection;
using App = galneTra.UI.Desktop.App;

namespace galneTra.UI.Desktop.Views.Documents
{
    /// <summary>
    /// Holds no state: every method reads the signed-in account from App.Settings and resolves its
    /// clients through App.Get on each call.
    /// </summary>
    public  static class Paperwork
    {
        /// <summary>
        /// Prints a completion certificate. It accepts a level without a group and reloads the
        /// level through EnrollmentClient.Level in that case.
        /// </summary>
        public static async Task PrintCertificateOfCompletion(EnrollmentLevel level = null)
        {
            try
            {
                // A level with no group counts as unresolved. If no level is passed at all, the
                // student is null and the lookup runs with Id.Empty, so the method ends at the
                // not-found check below.
                if (level == null || level.GroupId.IsEmpty())
                {
                    var student = level?.Student;
                    level = (EnrollmentLevel)await App.Get<EnrollmentClient>().Level(student?.Id ?? Platform.Standard.Models.Indentifier.Id.Empty);
                    // The caller's student replaces whatever the fetched level carries, because
                    // the builder reads the student from level.Student.
                    level.Student = student;
                }
                if (level.Student == null)
                {
                    await App.ShowError((Lang.Student + " " + Lang.Not_Found).Sentencize());
                    return;
                }
                // A group that is still empty after the reload means the student has not completed
                // any level.
                if (level.GroupId.IsEmpty())
                {
                    await App.ShowError(string.Format(Lang.Has_not_completed_any_level_yet_, level.Student?.Account?.FullName));
                    return;
                }

                // The callback receives the factory results as a tuple in factory order. The logo
                // belongs to the account's current school, and First throws if that school is
                // missing from Account.Schools, which ends in the catch block.
                App.Run(
                    () => App.Get<TrackClient>().ByIdAsync(level.TrackId),
                    () => App.Get<GroupClient>().ByIdAsync(level.GroupId),
                    () => App.Get<CampaignClient>().ByIdAsync(level.CampaignId).NoThrow(),
                    () => App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId),
                    () => App.Get<FileClient>().Download(App.Settings.Account.Schools.First(v => v.Id == App.Settings.Account.SchoolId).LogoId),
                    async (result) =>
                    {
                        var (track, group, campaign, school, logo) = result;
                        // The group lookup may yield no group, so the track is attached only when
                        // there is one.
                        if (group != null)
                        {
                            group.Track = track;
                        }
                        // Staff is fetched after the batch because it needs school.OwnerId; the
                        // record is the school owner's staff entry scoped to this school.
                        var staff = await App.Get<StaffClient>().Get(school.OwnerId, school.Id);
                        // The viewer receives a factory, so the builder is created when the form
                        // builds its content.
                        await App.ShowForm(() => new PdfViewer(App.Get<CertificateOfCompletionBuilder>()
                                .With(school).With(logo).With(level.Student).With(@group).With(staff).With(campaign),
                            Lang.Export_to_PDF, Lang.Certificate_Of_Completion));
                    });
              
            }
            catch (Exception e)
            {
                // Reports any exception from the reload, the checks or the App.Run call itself as
                // an error dialog.
                await App.ShowError(e);
            }
        }

        /// <summary>
        /// Same flow as the completion certificate, but the reload goes through EnrollmentClient.By
        /// and the empty-group message says the student is not enrolled, rather than that no level
        /// is completed.
        /// </summary>
        public static async Task PrintCertificateOfAttendance(EnrollmentLevel level = null)
        {
            try
            {
                if (level == null || level.GroupId.IsEmpty())
                {
                    var student = level?.Student;
                    level = (EnrollmentLevel)await App.Get<EnrollmentClient>().By(student?.Id ?? Platform.Standard.Models.Indentifier.Id.Empty);
                    level.Student = student;
                }

                if (level.Student == null)
                {
                    await App.ShowError((Lang.Student + " " + Lang.Not_Found).Sentencize());
                    return;
                }

                // An empty group here means the student has no current enrollment, so there is
                // nothing to attest.
                if (level.GroupId.IsEmpty())
                {
                    await App.ShowError(string.Format(Lang.Student__0__is_not_enrolled_in_any_level_yet_, level.Student?.Account?.FullName));
                    return;
                }

                App.Run(
                    () => App.Get<TrackClient>().ByIdAsync(level.TrackId),
                    () => App.Get<GroupClient>().ByIdAsync(level.GroupId),
                    () => App.Get<CampaignClient>().ByIdAsync(level.CampaignId).NoThrow(),
                    () => App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId),
                    () => App.Get<FileClient>().Download(App.Settings.Account.Schools.First(v => v.Id == App.Settings.Account.SchoolId).LogoId),
                    async (result) =>
                    {
                        var (track, group, campaign, school, logo) = result;
                        if (group != null)
                        {
                            group.Track = track;
                        }
                        // The signing staff is again the school owner, matching the completion
                        // certificate.
                        var staff = await App.Get<StaffClient>().Get(school.OwnerId, school.Id);
                        await App.ShowForm(() => new PdfViewer(App.Get<CertificateOfAttendanceBuilder>()
                                .With(school).With(logo).With(level.Student).With(@group).With(staff)
                                .With(campaign),
                            Lang.Export_to_PDF, Lang.Certificate_Of_Attendance));
                    });
              
            }
            catch (Exception e)
            {
                await App.ShowError(e);
            }
        }

        /// <summary>
        /// Issues the fees-paid certificate only when the finance record shows nothing unpaid;
        /// otherwise it prints the tuition reminder instead.
        /// </summary>
        public static async Task PrintCertificateOfAllFeesPaid(EnrollmentLevel level = null)
        {
            try
            {
                if (level == null || level.GroupId.IsEmpty())
                {
                    var student = level?.Student;
                    // The reload is keyed on level.StudentId, not on level.Student.Id as in the
                    // certificates above, so a level with a StudentId but no Student object still
                    // resolves.
                    level = (EnrollmentLevel)await App.Get<EnrollmentClient>().By(level?.StudentId ?? Platform.Standard.Models.Indentifier.Id.Empty);
                    level.Student = student;
                }
                if (level.Student == null)
                {
                    await App.ShowError((Lang.Student + " " + Lang.Not_Found).Sentencize());
                    return;
                }
                // Loads the student's finance summary, narrowed to the level's campaign by the
                // second configuration callback.
                var advancement = await App.Get<FinanceClient>().ByStudent(e =>
                {
                    e.StudentId = level.StudentId ?? Platform.Standard.Models.Indentifier.Id.Empty;
                }, e =>
                {
                    e.CampaignId = level.CampaignId;
                });
                // A missing record or any positive balance blocks the certificate. For example,
                // UnPaid 150 goes to the reminder, while UnPaid null is read as zero and the
                // certificate is printed.
                if (advancement == null || (advancement.UnPaid ?? MoneyModel.Zero) > MoneyModel.Zero)
                {
                    // The reminder tests the exact opposite condition, so this hands off once and
                    // does not bounce back as long as both finance lookups return the same record.
                    await PrintTuitionReminder(level);
                    return;
                }
                if (level.GroupId.IsEmpty())
                {
                    await App.ShowError(string.Format(Lang.Student__0__is_not_enrolled_in_any_level_yet_, level.Student?.Account?.FullName));
                    return;
                }
                App.Run(
                    () => App.Get<TrackClient>().ByIdAsync(level.TrackId),
                    () => App.Get<GroupClient>().ByIdAsync(level.GroupId),
                    () => App.Get<CampaignClient>().ByIdAsync(level.CampaignId).NoThrow(),
                    () => App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId),
                    () => App.Get<FileClient>().Download(App.Settings.Account.Schools.First(v => v.Id == App.Settings.Account.SchoolId).LogoId),
                    async (result) =>
                    {
                        var (track, group, campaign, school, logo) = result;
                        group.Track = track;
                        var staff = await App.Get<StaffClient>().Get(school.OwnerId, school.Id);
                        // Unlike the other certificates, the finance record is also given to the
                        // builder.
                        await App.ShowForm(() => new PdfViewer(App.Get<CertificateOfAllFeesPaidBuilder>()
                                .With(school).With(logo).With(level.Student).With(@group).With(staff)
                                .With(campaign).With(advancement),
                            Lang.Export_to_PDF, Lang.Certificate_Of_All_Fees_Paid));
                    });
            }
            catch (Exception e)
            {
                await App.ShowError(e);
            }
        }

        /// <summary>
        /// Prints a notice listing the student's invoices, unless the finance record shows the fees
        /// fully paid.
        /// </summary>
        public static async Task PrintTuitionReminder(EnrollmentLevel level = null)
        {
            try
            {
                if (level == null || level.GroupId.IsEmpty())
                {
                    var student = level?.Student;
                    level = (EnrollmentLevel)await App.Get<EnrollmentClient>().By(level?.StudentId ?? Platform.Standard.Models.Indentifier.Id.Empty);
                    level.Student = student;
                }
                if (level.Student == null)
                {
                    await App.ShowError((Lang.Student + " " + Lang.Not_Found).Sentencize());
                    return;
                }
                var advancement = await App.Get<FinanceClient>().ByStudent(e =>
                {
                    e.StudentId = level.StudentId ?? Platform.Standard.Models.Indentifier.Id.Empty;
                }, e =>
                {
                    e.CampaignId = level.CampaignId;
                });
                // This is the complement of the fees-paid test: only a record with UnPaid zero or
                // less redirects, and a missing record still prints the reminder.
                if (advancement != null && (advancement.UnPaid ?? MoneyModel.Zero) <= 0)
                {
                    await PrintCertificateOfAllFeesPaid(level);
                    return;
                }
                // The invoice query yields an async sequence. ToListAsync collects it into a
                // ValueTask and AsTask converts that into the Task the other factories return.
                App.Run(
                    () => App.Get<BillingPlanClient>().Invoices(
                        e => e.StudentId = level.StudentId)
                        .ToListAsync().AsTask(),
                    () => App.Get<TrackClient>().ByIdAsync(level.TrackId),
                    () => App.Get<GroupClient>().ByIdAsync(level.GroupId),
                    () => App.Get<CampaignClient>().ByIdAsync(level.CampaignId).NoThrow(),
                    () => App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId),
                    () => App.Get<FileClient>().Download(App.Settings.Account.Schools.First(v => v.Id == App.Settings.Account.SchoolId).LogoId),
                    () => App.Get<StaffClient>().ByIdAsync(App.Settings.Account.StaffId),
                    async (result) =>
                    {
                        // The tuple carries seven items here, with the invoice list first,
                        // matching the factory order above.
                        var (plans, track, group, campaign, school, logo, staff) = result;
                        if (group != null)
                        {
                            group.Track = track;
                        }
                        // The staff here is the signed-in user's own record, not the school owner,
                        // and it is attached to every invoice plan before building.
                        foreach (var p in plans)
                        {
                            p.Staff = staff;
                        }
                        await App.ShowForm(() => new PdfViewer(App.Get<TuitionReminderBuilder>()
                                .With(school).With(logo).With(level.Student).With(@group).With(staff)
                                .With(campaign).With(plans),
                            Lang.Export_to_PDF, Lang.Tuition_fees_reminder_notice));
                    });
               
            }
            catch (Exception e)
            {
                await App.ShowError(e);
            }
        }

        /// <summary>
        /// Issues a deregistration certificate only when no active enrollment is still running and
        /// the finance record shows nothing unpaid.
        /// </summary>
        public static async Task PrintCertificateOfDeregistration(EnrollmentLevel enrollmentLevel)
        {
            try
            {
                var student = enrollmentLevel?.Student;
                if (student == null)
                {
                    await App.ShowError((Lang.Student + " " + Lang.Not_Found).Sentencize());
                    return;
                }

                // A failed enrollment fetch is reported and no certificate is issued.
                var enrollments = await App.Get<EnrollmentClient>().All(student.Id).ToListAsync();
                var enrollment = enrollments ?? new List<EnrollmentModel>();
                // The enrollment with the latest end date supplies the group, track and campaign
                // used in the rest of the method.
                var enroll = enrollment.OrderByDescending(e => e.EndsOn).FirstOrDefault();
                if (enroll != null)
                {
                    // Refused if any enrollment is Active and ends after now. For example, one
                    // completed enrollment ending last June plus an Active one ending next March
                    // is refused.
                    if (enrollment.Any(e => e.Status == Platform.Models.Groups.Enums.EnrollmentStatus.Active && e.EndsOn > DateTime.Now))
                    {
                        var refusal = string.Format(
                            Lang.Can_not_issue_a_certificate_of_deregistration_to__0__,
                            student.Account?.FullName);
                        var lineBreak = Environment.NewLine;
                        var reason = Lang.Because__0__is_still_enrolled_in__1__;
                        // The message names the group of the latest-ending enrollment, together
                        // with the student's pronoun from HeOrShe.
                        await App.ShowError(
                            refusal + lineBreak +
                            string.Format(
                                reason,
                                student.Account?.HeOrShe(), enroll.GroupName));
                        return;
                    }
                }

                // The finance lookup uses the latest enrollment's campaign, and that campaign is
                // null when the student has no enrollments.
                var advancement = await App.Get<FinanceClient>().ByStudent(e =>
                {
                    e.StudentId = student.Id;
                }, e =>
                {
                    e.CampaignId = enroll?.CampaignId;
                });
                // As with the fees-paid certificate, a missing record also refuses, and the
                // message then shows an empty amount because advancement is null.
                if (advancement == null || (advancement.UnPaid ?? MoneyModel.Zero) > MoneyModel.Zero)
                {
                    var unpaidRefusal = string.Format(Lang.Can_not_issue_a_certificate_of_deregistration_to__0__,
                                       student.Account?.FullName);
                    var unpaidLineBreak = Environment.NewLine;
                    var unpaidReason = Lang.Because__0__has__1__in_unpaid_fees_;
                    await App.ShowError(unpaidRefusal + unpaidLineBreak + string.Format(unpaidReason,
                                         student.Account?.HeOrShe(), advancement?.UnPaid));
                    return;
                }

                // Track, group and campaign come from the latest enrollment and are wrapped in
                // NoThrow, since that enrollment may be absent. The school is taken from the
                // student's SchoolId, while the logo still comes from the account's current
                // school.
                App.Run(
                    () => App.Get<TrackClient>().ByIdAsync(enroll?.TrackId).NoThrow(),
                    () => App.Get<GroupClient>().ByIdAsync(enroll?.GroupId).NoThrow(),
                    () => App.Get<CampaignClient>().ByIdAsync(enroll?.CampaignId).NoThrow(),
                    () => App.Get<SchoolClient>().ByIdAsync(student.SchoolId),
                    () => App.Get<FileClient>().Download(App.Settings.Account.Schools.First(v => v.Id == App.Settings.Account.SchoolId).LogoId),
                    async (result) =>
                    {
                        var (track, group, campaign, school, logo) = result;
                        if (group != null)
                        {
                            group.Track = track;
                        }
                        // The school owner signs the certificate, and the latest enrollment is
                        // passed to the builder along with its group.
                        var staff = await App.Get<StaffClient>().Get(school.OwnerId, school.Id);
                        await App.ShowForm(() => new PdfViewer(App.Get<CertificateOfDeregistrationBuilder>()
                                .With(school).With(logo).With(student).With(enroll).With(@group).With(staff)
                                .With(campaign),
                            Lang.Export_to_PDF, Lang.Certificate_of_de_registration));
                    });
            }
            catch (Exception e)
            {
                await App.ShowError(e);
            }
        }

        /// <summary>
        /// Renders identity cards for a batch of students under the given title; an empty or null
        /// list shows the not-found error.
        /// </summary>
        public static async Task PrintStudentCard(string title, List<StudentModel> students)
        {
            try
            {
                if (students == null || !students.Any())
                {
                    await App.ShowError((Lang.Student + " " + Lang.Not_Found).Sentencize());
                    return;
                }
                App.Run(
                    () => App.Get<LicenseClient>().Get().NoThrow(),
                    () => App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId).NoThrow(),
                    
                    async (result) =>
                    {
                        var (license, school) = result;
                        // The watermark is the business landing page only when the license name
                        // equals Lang.Free; otherwise it is an empty string.
                        var watermark = license.Name == Lang.Free ? App.Settings.Business?.LandingPage?.ToString() : string.Empty;    
                        // The viewer gets a factory that builds PNG streams instead of a builder,
                        // and students.ToList() hands the builder its own copy of the list.
                        await App.ShowForm(() => new PdfViewer(
                                () => App.Get<StudentIdentityCardBuilder>().With(students.ToList()).With(school).WithWatermark(watermark).WithTitle(title).ExportPngStreams(),
                            Lang.STUDENT_CARD, title));
                    });

            }
            catch (Exception e)
            {
                await App.ShowError(e);
            }
        }
    }
}
