/*
 * Draws one group payment plan as a PDF block: a centred title stack, then one
 * InvoicePaymentComponent per invoice of the plan, then a right-aligned total. The title uses the
 * plan's campaign name when a campaign exists, else the plan name, so the plan name can show
 * twice.
 */
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Shared.Components;

public class GroupPaymentPlanComponent(GroupPaymentPlanModel groupPaymentPlan) : PdfComponent
{
    private readonly GroupPaymentPlanModel _groupPaymentPlan = groupPaymentPlan;

    public override void Compose(IContainer container)
    {
        container.PaddingVertical(10).Column(column =>
        {
            // Spacing of 5 separates the title stack, each invoice block and the total line.
            column.Spacing(5);
            column.Item().AlignCenter().Column(tColumn =>
            {

                tColumn.Item()
                    .BorderBottom(1)
                    .BorderColor(BorderColor)
                    .AlignCenter()
                    .Text(_groupPaymentPlan.PaymentPlan.Campaign?.Name ?? _groupPaymentPlan.PaymentPlan.Name)
                    .FontSize(12)
                    .SemiBold();

                tColumn
                    .Item()
                    .AlignCenter()
                    .Text(_groupPaymentPlan.Group?.Name)
                    .FontSize(10)
                    .FontColor(Colors.Grey.Darken2);

                tColumn
                    .Item()
                    .AlignCenter()
                    .Text(_groupPaymentPlan.PaymentPlan.Name)
                    .FontSize(9)
                    .FontColor(Colors.Grey.Darken2);
            });

            // PaymentPlan and its Invoices are read without null checks, so both must be set;
            // invoices are drawn in the order the collection yields them.
            foreach (var item in _groupPaymentPlan.PaymentPlan.Invoices)
            {
                column.Item().Component(new InvoicePaymentComponent(item));
            }

            // The total comes from the model's Amount and is not summed here from the invoices.
            column.Item()
                .AlignRight()
                .PaddingRight(10)
                .Text($@"{galneTra.Platform.Standard.Lang.Total} {_groupPaymentPlan.Amount.FormattedValue}")
                .FontSize(10)
                .FontColor(ColorForeground);
        });
    }
}
