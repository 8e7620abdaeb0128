/*
 * Lays out a one-student tuition fee reminder as a PDF with QuestPDF: a header row with the school
 * block, an optional logo and the campaign block, then a body with the title, the student, one
 * bordered box per payment plan, two totals and a signing area. The plans are sorted when passed
 * in through With, so every later pass over Model sees the same order. ComposeHeader and
 * ComposeBody read School, SchoolLogo, Term, Campaign, Group and Student, so those values must be
 * set on the builder before export.
 */
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Reports.Finance.TuitionReminder
{
    public class TuitionReminderBuilder : PdfBuilder<IEnumerable<GroupPaymentPlanModel>, TuitionReminderBuilder>
    {
        public TuitionReminderBuilder(ExportSettings settings) : base(settings) { }
        public override TuitionReminderBuilder With(IEnumerable<GroupPaymentPlanModel> model)
            => base.With(model.OrderByDescending(e => e.PaymentPlan.Campaign?.StartOn));

        private protected override void ComposeHeader(IContainer container)
        {
            container.Row(row =>
            {
                row.AutoItem().Padding(15)
                    .Component(new SchoolComponent(School));
                // This spacer and the one after the logo split the leftover width equally, which
                // centres the logo between the two blocks; without a logo they still push the
                // blocks to the edges.
                row.RelativeItem();
                // The logo needs both the option, which defaults to true, and a non-empty byte
                // array.
                if (GetOption("show_school_logo", true))
                    if (SchoolLogo is { Length: > 0 })
                        row.AutoItem()
                            .PaddingLeft(5)
                            .Width(50)
                            .Image(SchoolLogo);
                row.RelativeItem();
                row.AutoItem().Padding(15)
                    .Component(new CampaignComponent(Term, Campaign, Group));
            });
        }
        private protected override void ComposeIntro(
            IContainer container, StudentModel? student = null, GroupModel? group = null,
            string? title = null, string? subTitle = null, string? footer = null)
        {
            container.Row(row =>
            {
                row.RelativeItem();
                // When subTitle is null, a year range is built, e.g. a campaign from September
                // 2023 to June 2024 gives "2023/2024"; with no campaign every part is empty and
                // the subtitle is an empty string.
                row.AutoItem()
                    .Background(BackgroundColor)
                    .Component(new TitleComponent(
                        R.Tuition_fees_reminder_notice,
                        subTitle ?? $"{Campaign?.StartOn.GetValueOrDefault().ToString("yyyy")}" +
                        $"{(Campaign == null ? string.Empty : "/")}" +
                        $"{Campaign?.EndsOn.GetValueOrDefault().ToString("yyyy")}"
                        ));
                row.RelativeItem();
            });
        }

        private protected override void ComposeBody(IContainer container)
        {
            container.Padding(10).Column(column =>
            {
                column.Spacing(5);
                // The campaign name is passed as subTitle, so when a campaign exists but its name
                // is null, the year-range fallback in ComposeIntro is used instead.
                column.Item()
                    .Element(e => ComposeIntro(
                                                    e, Student,
                                                    title: R
                                                        .Tuition_fees_reminder_notice,
                                                    subTitle: Campaign?.Name));

                column.Item().AlignCenter()
                     .PaddingLeft(10)
                     .Text(R.Student)
                     .FontSize(12)
                     .FontColor(ColorForeground);
                column.Item()
                     .Component(
                         new StudentPresentationComponent(Student));

                column.Item().Padding(10)
                    .LineHorizontal(1)
                    .LineColor(Colors.Grey.Lighten3);

                column.Item().AlignCenter()
                    .Text(R.Payment_details.ToUpper())
                    .FontSize(15).SemiBold()
                    .FontColor(ColorForeground);

                // One bordered box per plan, in the campaign order set by With; an empty Model
                // draws no boxes.
                foreach (var payment in Model)
                    column.Item().Padding(10)
                        .BorderLeft(1)
                        .BorderRight(1)
                        .BorderBottom(1)
                        .BorderColor(BorderColor)
                        .Component(new GroupPaymentPlanComponent(payment));

                // Both totals run over every plan, e.g. plans of 300 and 200 with 100 still owed
                // on one print a total of 500 and a remaining amount of 100.
                column.Item().AlignRight()
                    .PaddingRight(10)
                    .Text(Lang.Total + ": " +
                    Model.Sum(e => e.Amount).FormattedValue)
                    .FontSize(12)
                    .FontColor(ColorForeground);

                column.Item().AlignRight()
                    .PaddingRight(10)
                    .Text(R.Remained_Amount + ": " +
                    Model.Sum(e => e.AmountDue).FormattedValue)
                    .FontSize(12).SemiBold()
                    .FontColor(ColorForeground);

                // The extra top padding separates the signing area from the totals, and the
                // principal label comes from the resources.
                column.Item().PaddingTop(25)
                    .AlignCenter()
                    .Element(e => ComposeSigning(
                                                e, R.The_Principal));
            });
        }
    }
}
