/*
 * Composes a QuestPDF certificate saying that a student has paid all fees for the school year. It
 * overrides the header, intro and body steps of the shared PdfBuilder base. It reads the school,
 * logo, student, group, campaign, term and staff values that the base class exposes. The header
 * shows the school on the left, the campaign on the right and an optional logo between them. The
 * body stacks the certification sentences, the student and program blocks and a signing area.
 */
using System.Drawing;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Extensions;
using galneTra.Platform.ViewModels.Finances.Shared;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using galneTra.Platform.WPF.Shared.Server;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;
using Lang = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.WPF.Export.Pdf.Students.Certificates;

public class CertificateOfAllFeesPaidBuilder : PdfBuilder<AdvancementModel, CertificateOfAllFeesPaidBuilder>
{
    public CertificateOfAllFeesPaidBuilder(WpfSettings settings) : base(settings)
    {
    }

    private protected override void ComposeHeader(IContainer container)
    {
        container.Row(row =>
        {
            row.AutoItem()
                .Padding(15)
                .Component(new SchoolComponent(School));
            // The relative items on either side of the logo take up the free space, which centres
            // the logo between the school block and the campaign block.
            row.RelativeItem();
            // The logo is drawn only when it is enabled and its image bytes are not empty.
            // Otherwise the two spacers simply meet.
            if (_showSchoolLogo && SchoolLogo != null && SchoolLogo.Any())
            {
                row.AutoItem()
                    .PaddingLeft(5)
                    .Width(50)
                    .Image(SchoolLogo);
            }
            row.RelativeItem();
            row.AutoItem()
                .Padding(15)
                .Component(new CampaignComponent(Term, Campaign, Group));
        });
    }

    private protected override void ComposeIntro(IContainer container,
        StudentModel student = null,
        GroupModel group = null,
        string title = null,
        string subTitle = null,
        string footer = null)
    {
        container.Row(row =>
        {
            row.RelativeItem();
            // When no subtitle is passed, it falls back to the campaign's start and end years in
            // the form "yyyy/yyyy". With no campaign, both parts and the slash are empty, so the
            // subtitle is an empty string.
            row.AutoItem()
                .Background(BackgroundColor)
                .Component(new TitleComponent(Lang.Certificate_Of_All_Fees_Paid,
                    subTitle ?? Campaign?.StartOn.GetValueOrDefault().ToString("yyyy") + (Campaign == null ? string.Empty : "/") + Campaign?.EndsOn.GetValueOrDefault().ToString("yyyy")));
            row.RelativeItem();
        });
    }

    private protected override void ComposeBody(IContainer container)
    {
        container.Padding(10)
            .Column(column =>
            {
                column.Spacing(5);
                // The campaign name is passed as the subtitle, so the year fallback is used only
                // when that name is null.
                column.Item()
                    .Element(e => ComposeIntro(e, Student, null, Lang.Certificate_Of_All_Fees_Paid,
                        Campaign?.Name));
                // The job position name and the school name fill the placeholders of the opening
                // sentence. If the staff member has no job position, the first argument is null.
                column.Item()
                    .AlignLeft()
                    .PaddingLeft(10)
                    .Text(string.Format(Lang.Hereby_certifies_that_the_person_,
                        Staff.JobPosition?.Name.Sentencize(),
                        School.Name))
                    .FontSize(12)
                    .FontColor(ColorForeground);

                column.Item()
                    .Component(new StudentPresentationComponent(Student));

                column.Item()
                    .Padding(10)
                    .LineHorizontal(1)
                    .LineColor("#eeeeee");

                column.Item()
                    .AlignLeft()
                    .PaddingLeft(10)
                    .Text(Lang.Student_enrolled_in_the_following_program_)
                    .FontSize(12)
                    .FontColor(ColorForeground);

                // Group must be set before composing, because its Track is read directly.
                column.Item()
                    .Component(new GroupPresentationComponent(Group.Track,
                        Group,
                        Campaign));
                column.Item()
                    .AlignLeft()
                    .PaddingLeft(10)
                    .Text(Lang.Has_paid_all_fees_due_to_the_school_for_the_current_school_year_)
                    .FontSize(12)
                    .FontColor(ColorForeground);

                // The student's full name fills the closing sentence, and it is null if the
                // student has no account.
                column.Item()
                    .AlignLeft()
                    .PaddingLeft(10)
                    .Text(string.Format(
                        Lang.This_certification_is_issued_upon_the_request_of_the_above_mention_for_whatever_legal_purpose_it_may_serve_him_best_,
                        Student.Account?.FullName))
                    .FontSize(12)
                    .FontColor(ColorForeground);

                // The principal's signing block sits 25 points below the text, centred.
                column.Item()
                    .PaddingTop(25)
                    .AlignCenter()
                    .Element(e => ComposeSigning(e, Lang.The_Principal));
            });
    }
}
