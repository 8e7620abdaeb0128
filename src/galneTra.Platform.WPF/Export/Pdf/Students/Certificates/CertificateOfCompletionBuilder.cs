/*
 * Lays out a completion certificate for one student as a QuestPDF page. It draws on the School,
 * Campaign, Group, Term, Staff and Student values that the PdfBuilder base supplies. ComposeHeader
 * builds the header row. ComposeBody stacks the centered title from ComposeIntro, the completion
 * statements, the student and programme components, and the signature slot. Campaign must be an
 * UpdateCampaignForm or null. Group, Staff.JobPosition and Student.Account are read without null
 * checks, so all three must be set.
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
    public class CertificateOfCompletionBuilder : PdfBuilder<StudentModel, CertificateOfCompletionBuilder>
    {
        public CertificateOfCompletionBuilder(WpfSettings settings) : base(settings)
        {
        }


        private protected override void ComposeHeader(IContainer container)
        {
            // Flexible spacers on both sides of the optional logo center it between the school
            // block and the campaign block at the right edge.
            container.Row(row =>
            {
                row.AutoItem()
                   .Padding(15)
                   .Component(new SchoolComponent(School));

                row.RelativeItem();


                // The logo appears only when enabled and its byte array is non-null and non-empty.
                // It is given a fixed width of 50 and a small left padding.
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
            // Equal spacers on both sides center the title box.
            container.Row(row =>
            {
                row.RelativeItem();

                // A non-null subTitle is shown as is. Otherwise the StartOn and EndsOn years are
                // joined by a slash, giving "S/E". With no campaign, the null parts concatenate as
                // empty and the slash is skipped. A missing year falls back to the default
                // DateTime and prints "0001".
                row.AutoItem()
                   .Background(BackgroundColor)
                   .Component(
                       new TitleComponent(Lang.Certificate_Of_Completion,
                           subTitle ?? ((UpdateCampaignForm)Campaign)?.StartOn.GetValueOrDefault().ToString("yyyy") + (Campaign == default ? string.Empty : "/") + ((UpdateCampaignForm)Campaign)?.EndsOn.GetValueOrDefault().ToString("yyyy")));

                row.RelativeItem();
            });
        }


        private protected override void ComposeBody(IContainer container)
        {
            container.Padding(10)
                     .Column(column =>
                     {
                         column.Spacing(5);

                         // The campaign name goes into the subTitle position, so it replaces the
                         // year range. The range is computed only when the name is null.
                         column.Item()
                               .Element(e =>
                                   ComposeIntro(
                                       e, 
                                       Student, 
                                       default, 
                                       Lang.Certificate_Of_Completion,
                                       ((UpdateCampaignForm)Campaign)?.Name));

                         // JobPosition is dereferenced directly, so a null value stops the body
                         // from being composed. Its sentencized name and the school name fill the
                         // two placeholders.
                         column.Item()
                               .AlignLeft()
                               .PaddingLeft(10)
                               .Text(string.Format(Lang.Hereby_certifies_that_the_person_,
                                                   ((UpdateJobPositionForm)Staff.JobPosition).Name.Sentencize(),
                                                   ((UpdateSchoolForm)School).Name))
                               .FontSize(12).FontColor(ColorForeground);

                         column.Item()
                               .Component(
                                   new StudentPresentationComponent(
                                       Student));

                         // A light-grey rule, padded by 10, divides the student section from the
                         // programme section.
                         column.Item()
                               .Padding(10)
                               .LineHorizontal(1)
                               .LineColor("#eeeeee");

                         column.Item()
                               .AlignLeft()
                               .PaddingLeft(10)
                               .Text(
                                   Lang.Completed_the_programs_and_courses_required_for_this_level_)
                               .FontSize(12).FontColor(ColorForeground);

                         // Group.Track is read without a null check, so Group must be set.
                         column.Item()
                               .Component(
                                   new GroupPresentationComponent(Group.Track, Group, Campaign));

                         // The student's full name fills the placeholder of the attestation
                         // sentence.
                         column.Item()
                               .AlignLeft()
                               .PaddingLeft(10)
                               .Text(string.Format(Lang.This_certificate_attests_that__0__has_obtained_the_necessary_grades_to_validate_the_subjects_taught_and_has_fulfilled_all_the_other_obligations_required_by_our_establishment_,
                                    Student.Account.FullName))
                               .FontSize(12).FontColor(ColorForeground);

                         // The 25-point top padding separates the statements from the centered
                         // signature slot, which ComposeSigning fills under the principal's label.
                         column.Item()
                               .PaddingTop(25)
                               .AlignCenter()
                               .Element(e => ComposeSigning(e, Lang.The_Principal));
                     });
        }
    }
}
