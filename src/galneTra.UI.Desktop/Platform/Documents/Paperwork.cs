/*
 * Opens printable student documents from the desktop UI, each as a named report in a ReportViewer
 * form that is filtered by student and, for most reports, by campaign. Most methods take an
 * optional enrollment level and follow the same path: reload the level when it has no group, check
 * that a student is present, apply a business check, then show the report. The fees certificate
 * and the tuition reminder check the same finance balance and redirect to each other, so the
 * caller gets whichever document matches the balance. Every method catches its own exceptions and
 * reports them through App.ShowError instead of throwing to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Documents;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;

namespace galneTra.UI.Desktop.Platform.Documents;

public static class Paperwork
{
    /// <summary>Print Certificate of Completion</summary>
    /// <param name="level">Level</param>
    public static async Task PrintCertificateOfCompletion (EnrollmentLevel? level = null)
    {
        try
        {
            // A null level or a level with an empty GroupId sends the method to the enrollment
            // service. For example, with no argument the student is null, the lookup runs with
            // Id.Empty, and the check below then reports that the student was not found.
            if (level?.GroupId.IsEmpty () ?? true)
            {
                // The caller's student is kept before the lookup because the loaded level's
                // Student is overwritten with it on the next lines.
                StudentModel? student = level?.Student;

                level = (EnrollmentLevel) await App.Get <EnrollmentClient> ().Level (student?.Id ?? Id.Empty, null);
                level.Student = student;
            }

            if (level.Student == null)
            {
                await App.ShowError ((R.Student + " " + Lang.Not_Found).Sentencize ());

                return;
            }

            // The reloaded level can still have no group, which here means the student has not
            // completed a level, so no certificate is produced.
            if (level.GroupId.IsEmpty ())
            {
                await App.ShowError (string.Format (R.Has_not_completed_any_level_yet_, level.Student?.Account?.FullName));

                return;
            }

            // The level's own StudentId comes first, and the attached student's Id is used only
            // when StudentId is null. Both ids go into locals so the report filters capture fixed
            // values and not the reassignable level parameter.
            Id studentId = level.StudentId ?? level.Student.Id;
            Id? campaignId = level.CampaignId;

            // ShowForm receives a factory, so the viewer is built only when the form is opened.
            // The arguments are the report key, the title, the student's name (or an empty
            // string), and setters for the report filter.
            await App.ShowForm (
                () => new ReportViewer ("Certificate.Completion",
                                        R.Certificate_Of_Completion,
                                        level.Student.Account?.FullName ?? "",
                                        e => e.StudentId = studentId,
                                        e => e.CampaignId = campaignId));
        }
        catch (Exception e)
        {
            await App.ShowError (e, true);
        }
    }

    /// <summary>Print Certificate Of Attendance</summary>
    /// <param name="level">Level</param>
    public static async Task PrintCertificateOfAttendance (EnrollmentLevel? level = null)
    {
        try
        {
            // Same reload rule as the completion certificate, but the level comes from the By
            // lookup on the student's id.
            if (level?.GroupId.IsEmpty () ?? true)
            {
                StudentModel? student = level?.Student;

                level = (EnrollmentLevel) await App.Get <EnrollmentClient> ().By (student?.Id ?? Id.Empty);
                level.Student = student;
            }

            if (level.Student == null)
            {
                await App.ShowError ((R.Student + " " + Lang.Not_Found).Sentencize ());

                return;
            }

            // An empty group after reloading means the student is not enrolled in any level, so
            // the attendance certificate is refused.
            if (level.GroupId.IsEmpty ())
            {
                await App.ShowError (string.Format (R.Student__0__is_not_enrolled_in_any_level_yet_,
                                                    level.Student?.Account?.FullName));

                return;
            }

            Id studentId = level.StudentId ?? level.Student.Id;
            Id? campaignId = level.CampaignId;

            await App.ShowForm (
                () => new ReportViewer ("Certificate.Attendance",
                                        R.Certificate_Of_Attendance,
                                        level.Student.Account?.FullName ?? "",
                                        e => e.StudentId = studentId,
                                        e => e.CampaignId = campaignId));
        }
        catch (Exception e)
        {
            await App.ShowError (e, true);
        }
    }

    /// <summary>Print Certificate Of All Fees Paid</summary>
    /// <param name="level">Level</param>
    public static async Task PrintCertificateOfAllFeesPaid (EnrollmentLevel? level = null)
    {
        try
        {
            if (level?.GroupId.IsEmpty () ?? true)
            {
                StudentModel? student = level?.Student;

                // Unlike the two certificates above, this lookup uses the incoming level's
                // StudentId and not the id of the attached student.
                level = (EnrollmentLevel) await App.Get <EnrollmentClient> ().By (level?.StudentId ?? Id.Empty);
                level.Student = student;
            }

            if (level.Student == null)
            {
                await App.ShowError ((R.Student + " " + Lang.Not_Found).Sentencize ());

                return;
            }

            // The balance is requested for the student and the level's campaign. A null StudentId
            // is sent as Id.Empty.
            BalanceModel? balance = await App.Get <FinanceClient> ()
                                             .Balance (e => e.StudentId = level.StudentId ?? Id.Empty, e => e.CampaignId = level.CampaignId);

            // A missing balance, or any amount above zero, counts as unpaid, and the tuition
            // reminder is shown in place of the certificate. For example, a balance of 12.50 gives
            // the reminder, while a balance of 0 or a null amount on a returned balance gives the
            // certificate.
            if (balance == null || (balance.Balance ?? MoneyModel.Zero) > MoneyModel.Zero)
            {
                await PrintTuitionReminder (level);

                return;
            }

            Id studentId = level.StudentId ?? level.Student.Id;
            Id? campaignId = level.CampaignId;

            await App.ShowForm (
                () => new ReportViewer ("Certificate.AllFeesPaid",
                                        R.Certificate_Of_All_Fees_Paid,
                                        level.Student.Account?.FullName ?? "",
                                        e => e.StudentId = studentId,
                                        e => e.CampaignId = campaignId));
        }
        catch (Exception e)
        {
            await App.ShowError (e, true);
        }
    }

    /// <summary>Print Tuition Reminder</summary>
    /// <param name="level">Level</param>
    public static async Task PrintTuitionReminder (EnrollmentLevel? level = null)
    {
        try
        {
            if (level?.GroupId.IsEmpty () ?? true)
            {
                StudentModel? student = level?.Student;

                level = (EnrollmentLevel) await App.Get <EnrollmentClient> ().By (level?.StudentId ?? Id.Empty);
                level.Student = student;
            }

            if (level.Student == null)
            {
                await App.ShowError ((R.Student + " " + Lang.Not_Found).Sentencize ());

                return;
            }

            BalanceModel? balance = await App.Get <FinanceClient> ()
                                             .Balance (e => e.StudentId = level.StudentId ?? Id.Empty, e => e.CampaignId = level.CampaignId);

            // This is the opposite of the check in PrintCertificateOfAllFeesPaid. A known balance
            // of zero or less redirects to the certificate, so with an unchanged balance the
            // redirected call prints its own report and does not redirect back.
            if (balance != null && (balance.Balance ?? MoneyModel.Zero) <= 0)
            {
                await PrintCertificateOfAllFeesPaid (level);

                return;
            }

            Id studentId = level.StudentId ?? level.Student.Id;
            Id? campaignId = level.CampaignId;

            await App.ShowForm (
                () => new ReportViewer ("Certificate.TuitionReminder",
                                        R.Tuition_fees_reminder_notice,
                                        level.Student.Account?.FullName ?? "",
                                        e => e.StudentId = studentId,
                                        e => e.CampaignId = campaignId));
        }
        catch (Exception e)
        {
            await App.ShowError (e, true);
        }
    }

    /// <summary>Print Certificate Of Deregistration</summary>
    /// <param name="level">Level</param>
    public static async Task PrintCertificateOfDeregistration (EnrollmentLevel level)
    {
        try
        {
            // This method has no reload step, so the student must already be attached to the
            // level. A null level also ends up in the not-found error.
            StudentModel? student = level?.Student;

            if (student == null)
            {
                await App.ShowError ((R.Student + " " + Lang.Not_Found).Sentencize ());

                return;
            }

            // If loading the enrolments fails, the error is reported and no certificate is issued.
            List <EnrollmentModel> enrollList =
                await App.Get <EnrollmentClient> ()
                         .All (e => e.StudentId = student.Id)
                         .ToListAsync () ??
                new List <EnrollmentModel> ();

            // The enrollment with the latest EndsOn supplies the campaign for the balance query
            // and the group name used in the refusal message. It is null when the student has no
            // enrollments.
            EnrollmentModel? enroll = enrollList.OrderByDescending (e => e.EndsOn).FirstOrDefault ();

            if (enroll != null)
            {
                // Any accepted enrollment that ends after the current local time blocks the
                // certificate, whichever enrollment it is in the list.
                if (enrollList.Any (e => e.Status == EnrollmentStatus.Accepted && e.EndsOn > DateTime.Now))
                {
                    await App.ShowError (string.Format (R.Can_not_issue_a_certificate_of_deregistration_to__0__,
                                                         student.Account?.FullName) +
                                         Environment.NewLine +
                                         string.Format (R.Because__0__is_still_enrolled_in__1__,
                                                        student.Account?.HeOrShe (),
                                                        enroll.GroupName));

                    return;
                }
            }

            // With no enrollments the CampaignId filter is null.
            BalanceModel? balance = await App.Get <FinanceClient> ()
                                             .Balance (e => e.StudentId = student.Id,
                                                       e => e.CampaignId = enroll?.CampaignId);

            // As with the fees certificate, a missing balance or a positive amount blocks
            // deregistration. The message shows balance?.Balance, which is null when no balance
            // was returned.
            if (balance == null || (balance.Balance ?? MoneyModel.Zero) > MoneyModel.Zero)
            {
                await App.ShowError (string.Format (R.Can_not_issue_a_certificate_of_deregistration_to__0__,
                                                     student.Account?.FullName) +
                                     Environment.NewLine +
                                     string.Format (R.Because__0__has__1__in_unpaid_fees_,
                                                    student.Account?.HeOrShe (),
                                                    balance?.Balance));

                return;
            }

            // level.Student is non-null at this point because it is the same object as student,
            // which was checked above. This report is filtered by student only, with no campaign.
            Id studentId = level.StudentId ?? level.Student.Id;

            await App.ShowForm (
                () => new ReportViewer ("Certificate.Deregistration",
                                        R.Certificate_of_de_registration,
                                        student.Account?.FullName ?? "",
                                        e => e.StudentId = studentId));
        }
        catch (Exception e)
        {
            await App.ShowError (e, true);
        }
    }

    /// <summary>Print Student Card</summary>
    /// <param name="title">Title</param>
    /// <param name="studentIds">Students Ids</param>
    public static async Task PrintStudentCard (string title, params Id[] studentIds)
    {
        try
        {
            // A null array and an empty array both give the not-found error. Because of params,
            // callers can pass several ids and get one report for all of them.
            if ((studentIds?.Any () ?? false) == false)
            {
                await App.ShowError ((R.Student + " " + Lang.Not_Found).Sentencize ());

                return;
            }

            // The caller's title is passed in the name slot that the certificate methods fill with
            // the student's name, and the whole id array is passed to the report filter.
            await App.ShowForm (
                () => new ReportViewer ("Student.IdentityCard",
                                        R.STUDENT_CARD,
                                        title,
                                        e => e.Ids = studentIds));
        }
        catch (Exception e)
        {
            await App.ShowError (e, true);
        }
    }
}
