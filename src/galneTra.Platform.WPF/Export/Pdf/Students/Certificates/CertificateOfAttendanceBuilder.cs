/*
 * Lays out an attendance certificate for one student as a QuestPDF page, using the School,
 * Campaign, Group, Term, Staff and Student values and the logo settings held by the PdfBuilder
 * base. ComposeHeader builds the header row. ComposeBody stacks the pieces from top to bottom: the
 * centered title from ComposeIntro, the statement paragraphs, the student and programme
 * components, and the signature slot. Campaign must be an UpdateCampaignForm or null, because the
 * casts are explicit. Group, Staff and Student.Account must be set before the body is composed,
 * since they are read without null checks.
 */
#region

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.ViewModels.Schools.Forms;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using galneTra.Platform.WPF.Shared.Server;
using QuestPDF.Drawing;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

#endregion


namespace galneTra.Platform.WPF.Export.Pdf.Students.Certificates
{
    public class CertificateOfAttendanceBuilder : PdfBuilder<StudentModel, CertificateOfAttendanceBuilder>
    {
        public CertificateOfAttendanceBuilder(WpfSettings settings) : base(settings)
        {
        }


        private protected override void ComposeHeader(IContainer container)
        {
            // The two RelativeItem spacers split the free width equally. A shown logo therefore
            // sits midway between the school block on the left and the campaign block, which is
            // pushed to the right edge.
            container.Row(row =>
            {
                row.AutoItem()
                   .Padding(15)
                   .Component(new SchoolComponent(School));

                row.RelativeItem();


                // The logo is drawn at a fixed width of 50 only when the flag is on and the byte
                // array is non-null and non-empty. Otherwise the two spacers meet and the middle
                // of the row stays blank.
                if (_showSchoolLogo && SchoolLogo != null && SchoolLogo.Length > 0) 
                    row.AutoItem().PaddingLeft(5)
                       .Width(50)
                       .Image(SchoolLogo);

                row.RelativeItem();

                row.AutoItem()
                   .Padding(15)
                   .Component(new CampaignComponent(Term, Campaign, Group));
            });
        }


        private protected override void ComposeIntro(IContainer container, StudentModel student = default,
            GroupModel group = default, string title = default, string subTitle = default,
            string footer = default)
        {
            // Equal spacers on both sides center the title box horizontally.
            container.Row(row =>
            {
                row.RelativeItem();

                // Because ?? binds looser than +, a non-null subTitle is used as is. Otherwise the
                // result is the StartOn year, a slash and the EndsOn year, so start year S and end
                // year E give "S/E". With no campaign, the null parts concatenate as empty and the
                // slash is dropped, leaving an empty subtitle. A missing StartOn or EndsOn falls
                // back to the default DateTime and prints "0001".
                row.AutoItem()
                   .Background(BackgroundColor)
                   .Component(
                       new TitleComponent(Lang.Certificate_Of_Attendance,
                           subTitle ?? ((UpdateCampaignForm)Campaign)?.StartOn.GetValueOrDefault().ToString("yyyy") + (Campaign == default ? string.Empty : "/") + ((UpdateCampaignForm)Campaign)?.EndsOn.GetValueOrDefault().ToString("yyyy")));

                row.RelativeItem();
            });
        }


        private protected override void ComposeBody(IContainer container)
        {
            container.Padding(10)
                     .Column(column =>
                     {
                         column
                            .Spacing(5);


                         // subTitle stays default and the campaign name goes into the footer
                         // position, so the title box here always shows the campaign year range.
                         column.Item()
                               .Element(e =>
                                   ComposeIntro(
                                       e, 
                                       Student, 
                                       default, 
                                       Lang.Certificate_Of_Attendance,
                                       default,
                                       ((UpdateCampaignForm)Campaign)?.Name));

                         // The first placeholder gets the staff job position name passed through
                         // Sentencize, and the second gets the school name. If JobPosition is
                         // null, the conditional access yields null, which string.Format renders
                         // as empty text.
                         column.Item()
                               .AlignLeft()
                               .PaddingLeft(10)
                               .Text(string.Format(
                                       Lang.Hereby_certifies_that_the_person_,
                                       ((UpdateJobPositionForm)Staff.JobPosition)?.Name.Sentencize(),
                                       ((UpdateSchoolForm)School).Name))
                               .FontSize(12).FontColor(ColorForeground);

                         column.Item()
                               .Component(
                                   new StudentPresentationComponent(
                                       Student));

                         // A thin light-grey rule, padded by 10, separates the student details
                         // from the programme section.
                         column.Item()
                               .Padding(10)
                               .LineHorizontal(1)
                               .LineColor("#eeeeee");

                         column.Item()
                               .AlignLeft()
                               .PaddingLeft(10)
                               .Text(Lang.Is_regularly_enrolled_in_the_following_program_)
                               .FontSize(12).FontColor(ColorForeground);

                         // Group.Track is read directly, so Group must be set before the body is
                         // composed.
                         column.Item()
                               .Component(
                                   new GroupPresentationComponent(Group.Track, Group, Campaign));

                         // The student's full name fills the single placeholder of the closing
                         // request statement.
                         column.Item()
                               .AlignLeft()
                               .PaddingLeft(10)
                               .Text(string.Format(Lang.This_certification_is_issued_upon_the_request_of_the_above_mention_for_whatever_legal_purpose_it_may_serve_him_best_,
                                    Student.Account.FullName))
                               .FontSize(12).FontColor(ColorForeground);

                         // The top padding of 25 leaves room above the signature block. The slot
                         // is centered and handed to ComposeSigning with the principal's label.
                         column.Item()
                               .PaddingTop(25)
                               .AlignCenter()
                               .Element(e => ComposeSigning(e, Lang.The_Principal));
                     });
        }
    }
}
