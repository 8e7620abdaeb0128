/*
 * Lays out a certificate of completion with QuestPDF, as a PdfBuilder over StudentModel whose
 * overridden header, intro and body hooks fill the containers they are given. School, Campaign,
 * Term, Group, Student and Staff come from the base builder. The header sets school details, an
 * optional logo and campaign details side by side in one row. The body stacks the certifying
 * statement, the student and group presentations and a principal's signing block.
 */
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.Standard.Extensions;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.Academics.Reporting.Reports.Certificates.CertificateOfCompletion;

public class CertificateOfCompletionBuilder : PdfBuilder<StudentModel, CertificateOfCompletionBuilder>
{
    public CertificateOfCompletionBuilder(ExportSettings settings) : base(settings)
    {
    }

    /// <summary>
    /// The two RelativeItem spacers share the leftover width. This keeps the school block at the
    /// left edge, the campaign block at the right, and centers the logo between them when it is
    /// shown.
    /// </summary>
    private protected override void ComposeHeader(IContainer container)
    {
        container.Row(row =>
        {
            row.AutoItem().Padding(15).Component(new SchoolComponent(School));

            row.RelativeItem();


            // The logo is drawn only when the show_school_logo option is on, which is the default,
            // and the logo bytes are non-empty; a null or zero-length logo leaves just the two
            // spacers.
            if (GetOption("show_school_logo", true))
            {
                var logo = SchoolLogo;
                if (logo?.Length > 0)
                {
                    row.AutoItem().PaddingLeft(5).Width(50).Image(SchoolLogo);
                }
            }

            row.RelativeItem();
            row.AutoItem().Padding(15).Component(new CampaignComponent(Term, Campaign, Group));
        });
    }

    /// <summary>
    /// Centers the title between two equal spacers. The title is always the completion resource
    /// string. With no subtitle passed, it falls back to the campaign's start and end years joined
    /// by a slash, or to an empty string when there is no campaign.
    /// </summary>
    private protected override void ComposeIntro(IContainer container, StudentModel student = null,
        GroupModel group = null, string title = null, string subTitle = null, string footer = null)
    {
        container.Row(row =>
        {
            row.RelativeItem();

            row.AutoItem().Background(BackgroundColor)
                .Component(new TitleComponent(
                    title: R.Certificate_Of_Completion,
                    subTitle: subTitle ?? $"{Campaign?.StartOn?.Year}{(Campaign == null ? string.Empty : "/")}{Campaign?.EndsOn?.Year}"));

            row.RelativeItem();
        });
    }


    private protected override void ComposeBody(IContainer container)
    {
        container.Padding(10).Column(column =>
        {
            column.Spacing(5);

            // Passing Campaign?.Name as the subtitle means ComposeIntro's year-range fallback is
            // used only when the campaign or its name is null.
            column.Item().Element(e => ComposeIntro(
                e, Student,
                title: R.Certificate_Of_Completion,
                subTitle: Campaign?.Name));

            // The first placeholder receives the staff job position name passed through
            // Sentencize, and the second receives the school's organization name, which may be
            // null.
            column.Item().AlignLeft().PaddingLeft(10).Text(
                    string.Format(R.Hereby_certifies_that_the_person_, Staff.JobPosition.Name.Sentencize(), School.Organization?.Name))
                .FontSize(12).FontColor(ColorForeground);

            column.Item().Component(
                new StudentPresentationComponent(Student));

            column.Item().Padding(10).LineHorizontal(1)
                .LineColor(Colors.Grey.Lighten3);

            column.Item().AlignLeft().PaddingLeft(10).Text(
                    $"{R.Completed_the_programs_and_courses_required_for_this_level_}")
                .FontSize(12).FontColor(ColorForeground);

            // Presents the completed program through the group's track, together with the group
            // and the campaign.
            column.Item().Component(
                new GroupPresentationComponent(Group.Track, Group,
                    Campaign));

            // The student is named here by the account's full name.
            column.Item().AlignLeft().PaddingLeft(10)
                .Text($"{string.Format(R.This_certificate_attests_that__0__has_obtained_the_necessary_grades_to_validate_the_subjects_taught_and_has_fulfilled_all_the_other_obligations_required_by_our_establishment_,
                    Student.Account.FullName)}").FontSize(12).FontColor(ColorForeground);


            // The signing block is centered under the text, with 25 points of top padding.
            column.Item().AlignCenter().PaddingTop(25).Element(e => ComposeSigning(
                e, R.The_Principal));
        });
    }
}
