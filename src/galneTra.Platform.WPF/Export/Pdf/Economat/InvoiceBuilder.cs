/*
 * Lays out a payment receipt for a billing plan. With copies the plan's campaign, student and
 * staff into the base builder's shared properties before passing the model on, and the composers
 * read those properties along with Model. The header shows the school block beside an empty
 * stretching cell. The body stacks an intro titled as a payment receipt, the paid-items table, a
 * total line and the cashier signature area.
 */
using galneTra.Platform.WPF.Export.Pdf.Shared;

namespace galneTra.Platform.WPF.Export.Pdf.Economat;

public class InvoiceBuilder
    : PdfBuilder<BillingPlanModel, InvoiceBuilder>
{
    public InvoiceBuilder(WpfSettings settings) : base(settings)
    {
        SplitVertically(true);
    }

    public override InvoiceBuilder With(BillingPlanModel model)
    {
        Campaign = model.Campaign;
        Student = model.Student;
        Staff = model.Staff;
        return base.With(model);
    }

    private protected override void ComposeHeader(IContainer container)
    {
        container.Column(column =>
        {
            column.Spacing(10);
            column.Item().Border(1).BorderColor(BorderColor).Background(BackgroundColor).Row(row =>
            {
                row.AutoItem().PaddingTop(15).PaddingLeft(15)
                    .Component(new SchoolComponent(School));
                row.RelativeItem();
            });
        });
    }

    private protected override void ComposeBody(IContainer container)
    {
        container.PaddingVertical(10).Column(column =>
        {
            column.Spacing(5);
            column.Item().Element(e =>
            {
                ComposeIntro(e, Student,
                    null,
                    Lang.Payment_Receipt,
                    null,
                    Campaign?.Name);
            });
            column.Item().Component(new InvoicePaymentsComponent(Model.Items));
            // The total sums the same Model.Items handed to the payments table above, so items of
            // 30 and 20 print a total of 50.
            column.Item().Border(1).BorderColor(BorderColor).AlignRight().PaddingRight(10)
                .Text("" + $"{Lang.Total} {Model.Items.Sum(e => e.Amount).FormattedValue}").FontSize(12)
                .SemiBold().FontColor(ColorForeground);
            column.Item().PaddingTop(20).AlignCenter().Element(e =>
            {
                ComposeSigning(e, Lang.Signature___stamp_of_the_cashier);
            });
        });
    }
}
