/*
 * Lays out a de-registration certificate, with AdvancementModel as the builder's model type. It
 * follows the same header, title and statement order as a student certificate but tolerates a
 * missing campaign or track. ComposeHeader drops the campaign block when Campaign is null.
 * ComposeBody shows the programme section only when both Group.Track and Campaign are present. The
 * effective date of de-registration comes from the Enrollment's EditedOn and falls back to the
 * current time. Campaign must be an UpdateCampaignForm or null, and Staff.JobPosition must be set.
 */
#region

using System;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;
using galneTra.Platform.ViewModels.Finances.Shared;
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
    public class CertificateOfDeregistrationBuilder : PdfBuilder<AdvancementModel, CertificateOfDeregistrationBuilder>
    {
        public CertificateOfDeregistrationBuilder(WpfSettings settings) : base(settings)
        {
        }


        private protected override void ComposeHeader(IContainer container)
        {
            // The school block is anchored left. The remaining items are placed by flexible
            // spacers, so what follows depends on whether a logo and a campaign are present.
            container.Row(row =>
            {
                row.AutoItem()
                   .Padding(15)
                   .Component(new SchoolComponent(School));

                row.RelativeItem();

                // The logo is drawn at width 50 only when enabled and its bytes are non-null and
                // non-empty.
                if (_showSchoolLogo && SchoolLogo != null && SchoolLogo.Length > 0) 
                    row.AutoItem().PaddingLeft(5)
                       .Width(50)
                       .Image(SchoolLogo);


                // Without a campaign, neither the second spacer nor the campaign block is added.
                // The single spacer then pushes a shown logo to the right edge.
                if (Campaign != null)
                {
                    row.RelativeItem();

                    row.AutoItem()
                       .Padding(15)
                       .Component(new CampaignComponent(Term, Campaign, Group));
                }
            });
        }


        private protected override void ComposeIntro(IContainer container, StudentModel student = default,
            GroupModel group = default, string title = default, string subTitle = default,
            string footer = default)
        {
            container.Row(row =>
            {
                row.RelativeItem();

                // A non-null subTitle wins. Otherwise the text is the StartOn year, a slash and
                // the EndsOn year, or an empty string when Campaign is null, because the null
                // parts concatenate as empty and the slash is skipped.
                row.AutoItem()
                   .Background(BackgroundColor)
                   .Component(
                       new TitleComponent(Lang.Certificate_of_de_registration,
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

                         // The campaign name lands in the subTitle position and replaces the year
                         // range. The range appears only when the name is null, and it is empty
                         // when Campaign itself is null.
                         column.Item()
                               .Element(e =>
                                   ComposeIntro(
                                       e, 
                                       Student, 
                                       default, 
                                       Lang.Certificate_of_de_registration,
                                       ((UpdateCampaignForm)Campaign)?.Name));

                         // JobPosition is cast and dereferenced without a null-conditional, so it
                         // must be set here. Its sentencized name and the school name fill the two
                         // placeholders.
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

                         column.Item()
                               .Padding(10)
                               .LineHorizontal(1)
                               .LineColor("#eeeeee");

                         // The programme heading and component are added only when both a track
                         // and a campaign exist. Otherwise the de-registration paragraph follows
                         // the separator directly.
                         if (Group?.Track != null && Campaign != null)
                         {
                             column.Item()
                                   .AlignLeft()
                                   .PaddingLeft(10)
                                   .Text(Lang.Student_enrolled_in_the_following_program_)
                                   .FontSize(12).FontColor(ColorForeground);

                             column.Item()
                                   .Component(
                                       new GroupPresentationComponent(Group?.Track,
                                                                      Group,
                                                                      Campaign));
                         }

                         // One text item holds two sentences split by Environment.NewLine, and the
                         // school name fills a placeholder in each. The date is EditedOn when
                         // Enrollment is set and EditedOn has a value, else DateTime.Now. It is
                         // formatted in the current culture as a two-digit day, the full month
                         // name and a four-digit year, then lowercased so the month reads
                         // naturally mid-sentence.
                         column.Item()
                               .AlignLeft()
                               .PaddingLeft(10)
                               .Text(
                                   $"{string.Format(Lang.has_been_de_registered_from__0__effective_on__1__, ((UpdateSchoolForm)School).Name, (((Model)Enrollment)?.EditedOn ?? DateTime.Now).ToString("dd MMMM yyyy").ToLower())}{Environment.NewLine}{string.Format(Lang.And_is_in_good_standing_and_has_no_outstanding_financial_obligations_to__0__, ((UpdateSchoolForm)School).Name)}"
                               )
                               .FontSize(12).FontColor(ColorForeground);

                         // The closing request statement is shown as stored, with no values
                         // inserted.
                         column.Item()
                               .AlignLeft()
                               .PaddingLeft(10)
                               .Text(Lang.This_certification_is_issued_upon_the_request_of_the_above_mention_for_whatever_legal_purpose_it_may_serve_him_best_)
                               .FontSize(12).FontColor(ColorForeground);

                         // A padding of 25 separates the statements from the centered signature
                         // slot, which ComposeSigning fills under the principal's label.
                         column.Item()
                               .PaddingTop(25)
                               .AlignCenter()
                               .Element(e => ComposeSigning(e, Lang.The_Principal));
                     });
        }
    }
}
