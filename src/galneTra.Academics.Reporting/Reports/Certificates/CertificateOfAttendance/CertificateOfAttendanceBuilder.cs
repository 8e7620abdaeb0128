/*
 * Lays out the certificate of attendance as a PDF page through the shared PdfBuilder, with a
 * StudentModel as its model. The header places the school block and the campaign block at the
 * row's edges, with an optional centred logo between them. The body stacks the title, the
 * certifying sentence, the student and program blocks, the issuing sentence and the principal's
 * signature in a single column. School, Staff, Student, Student.Account and Group are read without
 * null checks, so they must be set before ComposeBody runs.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System.Diagnostics.CodeAnalysis;

namespace galneTra.Academics.Reporting.Reports.Certificates.CertificateOfAttendance;

public class CertificateOfAttendanceBuilder : PdfBuilder<StudentModel, CertificateOfAttendanceBuilder>
{
    /// <summary>
    /// Only forwards the export settings to the base builder.
    /// </summary>
    public CertificateOfAttendanceBuilder(
        [DisallowNull] ExportSettings settings)
        : base(settings)
    {
    }

    private protected override void ComposeHeader(
        IContainer container)
    {
        container.Row(row =>
        {
            row.AutoItem().Padding(15)
                .Component(new SchoolComponent(School));
            // This spacer and its twin after the logo centre the logo and push the side blocks
            // outward.
            row.RelativeItem();
            if (GetOption("show_school_logo", true))
            {
                // The pattern rejects both a null and a zero-length array, so Image only gets
                // actual bytes.
                if (SchoolLogo is { Length: > 0 })
                    row.AutoItem().PaddingLeft(5)
                       .Width(50).Image(SchoolLogo);
            }

            row.RelativeItem();
            row.AutoItem().Padding(15)
                .Component(new CampaignComponent(Term, Campaign, Group));
        });
    }

    private protected override void ComposeIntro(
        IContainer container,
        [DisallowNull] StudentModel student = default!,
        GroupModel group = default!,
        string title = default!,
        string subTitle = default!,
        string footer = default!)
    {
        container.Row(row =>
        {
            row.RelativeItem();
            // If subTitle is null the subtitle becomes a start/end year range. For example,
            // StartOn 2023-09-01 and EndsOn 2024-06-30 give "2023/2024", a null Campaign gives an
            // empty string, and an unset date prints as 0001.
            row.AutoItem()
                .Background(BackgroundColor)
                .Component(new TitleComponent(
                   R.Certificate_Of_Attendance,
                   subTitle ?? $"{Campaign?.StartOn.GetValueOrDefault().ToString("yyyy")}{(Campaign == null ? string.Empty : "/")}{Campaign?.EndsOn.GetValueOrDefault().ToString("yyyy")}"));
            row.RelativeItem();
        });
    }

    private protected override void ComposeBody(
        IContainer container)
    {
        container.Padding(10).Column(column =>
        {
            column.Spacing(5);
            // Campaign?.Name goes to footer, not subTitle, so subTitle stays null and the title
            // always shows the year range, e.g. "2023/2024", or an empty string when Campaign is
            // null.
            column.Item().Element(e => ComposeIntro(
                                                e, Student,
                                                title: R
                                                    .Certificate_Of_Attendance,
                                                footer: Campaign?.Name));

            // A missing job position or organization becomes null through ?., which string.Format
            // prints as empty text.
            column.Item().AlignLeft().PaddingLeft(10).Text(
                     string.Format(R
                     .Hereby_certifies_that_the_person_,
                     Staff.JobPosition?.Name.Sentencize(),
                     School.Organization?.Name))
                  .FontSize(12)
                  .FontColor(ColorForeground);

            column.Item()
                .Component(new StudentPresentationComponent(Student));

            column.Item().Padding(10)
                  .LineHorizontal(1)
                  .LineColor(Colors.Grey.Lighten3);

            column.Item().AlignLeft().PaddingLeft(10).Text(
                     R.Is_regularly_enrolled_in_the_following_program_)
                  .FontSize(12).FontColor(ColorForeground);

            // Group is dereferenced for its Track, so it must not be null here.
            column.Item().Component(new GroupPresentationComponent(
                Group.Track, Group, Campaign));

            // Account is dereferenced directly here, so a student without an account throws a
            // NullReferenceException.
            column.Item().AlignLeft().PaddingLeft(10).Text(
                string.Format(R
                    .This_certification_is_issued_upon_the_request_of_the_above_mention_for_whatever_legal_purpose_it_may_serve_him_best_,
                              Student.Account.FullName))
                  .FontSize(12)
                  .FontColor(ColorForeground);
            column.Item().PaddingTop(25).AlignCenter().Element(e =>
                                                    ComposeSigning(
                                                        e, R.The_Principal));
        });
    }
}
