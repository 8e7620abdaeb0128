/*
 * Lays out the all-fees-paid certificate as a PDF page on top of the shared PdfBuilder, whose
 * model here is a BalanceModel. The header puts the school block and the campaign block at the two
 * edges of a row, with an optional logo centred between spacers. The body stacks the title, the
 * certifying sentences, the student and program blocks and the principal's signature in one
 * column. School, Staff, Student and Group come from the base builder and are read without null
 * checks, so they must be set before ComposeBody runs.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System.Diagnostics.CodeAnalysis;

namespace galneTra.Academics.Reporting.Reports.Certificates.CertificateOfAllFeesPaid;

public class CertificateOfAllFeesPaidBuilder(
    [DisallowNull] ExportSettings settings)
    : PdfBuilder<BalanceModel, CertificateOfAllFeesPaidBuilder>(settings)
{
    private protected override void ComposeHeader(IContainer container)
    {
        container.Row(row =>
        {
            row.AutoItem().Padding(15).Component(new SchoolComponent(School));

            // Equal relative spacers on both sides of the logo centre it and push the school and
            // campaign blocks to the row's edges.
            row.RelativeItem();

            // School-provided logo
            if (GetOption("show_school_logo", true))
            {
                // The property pattern is false for a null array as well as an empty one, so Image
                // only gets actual bytes; without a logo the spacers still keep the side blocks at
                // the edges.
                if (SchoolLogo is { Length: > 0 })
                    row.AutoItem().PaddingLeft(5).Width(50).Image(SchoolLogo);
            }

            row.RelativeItem();

            row.AutoItem().Padding(15).Component(new CampaignComponent(Term, Campaign, Group));
        });
    }

    private protected override void ComposeIntro(
        IContainer container,
        StudentModel student = default!,
        GroupModel group = default!,
        string title = default!,
        string subTitle = default!,
        string footer = default!)
    {
        container.Row(row =>
        {
            row.RelativeItem();

            // The heading text is fixed to the resource string. When subTitle is null the subtitle
            // falls back to a start/end year range: StartOn 2023-09-01 and EndsOn 2024-06-30 give
            // "2023/2024", a null Campaign gives an empty string, and a missing date prints as
            // year 0001 through GetValueOrDefault.
            row.AutoItem().Background(BackgroundColor).Component(new TitleComponent(R.Certificate_Of_All_Fees_Paid,
                                                                                    subTitle ?? $"{Campaign?.StartOn.GetValueOrDefault().ToString("yyyy")}{(Campaign == null ? string.Empty : "/")}{Campaign?.EndsOn.GetValueOrDefault().ToString("yyyy")}"));

            row.RelativeItem();
        });
    }

    private protected override void ComposeBody(
        IContainer container)
    {
        container.Padding(10).Column(column =>
        {
            // Items are drawn top to bottom in the order they are added, 5 points apart.
            column.Spacing(5);
            // Campaign?.Name is passed as subTitle, so the campaign name replaces the year range
            // whenever it is non-null; a null Campaign or name falls through to the range built in
            // ComposeIntro.
            column.Item().Element(e => ComposeIntro(e, Student, title: R
                                                        .Certificate_Of_All_Fees_Paid, subTitle: Campaign?
                                                        .Name));

            // A missing job position or organization yields null through ?., and string.Format
            // prints a null argument as empty text.
            column.Item().AlignLeft().PaddingLeft(10).Text(string.Format(R
                                                                     .Hereby_certifies_that_the_person_,
                                                                 Staff.JobPosition?
                                                                     .Name.Sentencize(),
                                                                 School.Organization?.Name))
                  .FontSize(12)
                  .FontColor(ColorForeground);

            column.Item()
                .Component(new StudentPresentationComponent(Student));

            column.Item().Padding(10)
                  .LineHorizontal(1)
                  .LineColor(Colors.Grey.Lighten3);

            column.Item().AlignLeft().PaddingLeft(10).Text(R
                               .Student_enrolled_in_the_following_program_)
                  .FontSize(12).FontColor(ColorForeground);

            // Group is dereferenced for its Track, so a null Group fails here.
            column.Item().Component(new GroupPresentationComponent(
                                        Group.Track, Group, Campaign));


            column.Item().AlignLeft().PaddingLeft(10).Text(
                      R.Has_paid_all_fees_due_to_the_school_for_the_current_school_year_)
                  .FontSize(12)
                  .FontColor(ColorForeground);

            // Account is read with ?., so a student without an account gets an empty name in this
            // sentence.
            column.Item().AlignLeft().PaddingLeft(10).Text(string.Format(R
                    .This_certification_is_issued_upon_the_request_of_the_above_mention_for_whatever_legal_purpose_it_may_serve_him_best_,
                                        Student.Account?.FullName))
                  .FontSize(12)
                  .FontColor(ColorForeground);

            // Signature / footer
            column.Item().PaddingTop(25).AlignCenter()
                  .Element(e => ComposeSigning(e, R.The_Principal));
        });
    }
}
