/*
 * Renders an invoice's payment summary for a PDF. A centred box at the top shows the invoice name,
 * due date and amount. A table below lists installments, either all of them or only the one
 * matching the given payment id, with the most recent first. A totals row then shows the invoice's
 * amount paid, and a full-width line ends with its amount still due.
 */
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Finance;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Shared.Components;

public class InvoicePaymentComponent(InvoiceModel item, Id? paymentId = null) : PdfComponent
{
    private readonly InvoiceModel _item = item;

    /// <summary>
    /// When null, every installment is listed. When set, only installments with this Id are listed,
    /// and the table may then have no payment rows.
    /// </summary>
    private readonly Id? _paymentId = paymentId;

    public override void Compose(IContainer container)
    {
        container.Column(containerColumn =>
        {
            // Two relative items flanking an auto-sized item split the leftover width equally, so
            // the box sits horizontally centred at its content width.
            containerColumn.Item().Row(row =>
            {
                row.RelativeItem();
                row.AutoItem()
                    .Background(BackgroundColor)
                    .Border(1)
                    .BorderColor(BorderColor)
                    .Padding(5)
                    .Column(column =>
                    {
                        column.Item()
                            .AlignCenter()
                            .Padding(0)
                            .Text($"{_item.Name.ToUpper()}")
                            .FontColor(ColorForeground)
                            .FontSize(10)
                            .NormalWeight();

                        // The -10 alignment pads the label with trailing spaces to at least ten
                        // characters. For example, "Due" gains seven spaces before the colon.
                        column.Item()
                            .AlignCenter()
                            .Text($"{(R.Due),-10}: {_item.DueOn.ToShortDate()}")
                            .FontSize(8);

                        column.Item()
                            .AlignCenter()
                            .Text($"{(R.Amount),-10}: {_item.Amount.FormattedValue}")
                            .FontSize(8);
                    });
                row.RelativeItem();
            });

            containerColumn.Item().Table(table =>
            {
                // The number column is fixed at 70 points, and the date and paid columns share the
                // remaining width equally.
                table.ColumnsDefinition(columns =>
                {
                    columns.ConstantColumn(70);
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                });

                table.Header(header =>
                {
                    header.Cell()
                        .PaddingLeft(3)
                        .Text(R.NumberSymbol)
                        .Style(TableHeaderStyle);

                    header.Cell()
                        .PaddingRight(3)
                        .AlignCenter()
                        .Text(Lang.Date)
                        .Style(TableHeaderStyle);

                    header.Cell()
                        .AlignRight()
                        .PaddingRight(3)
                        .Text(Lang.Paid)
                        .Style(TableHeaderStyle);
                });

                // Filters by payment id, then sorts by creation time descending, so the newest
                // installment is the first row.
                foreach (PaymentModel item in _item.Installments.Where(e => !_paymentId.HasValue || e.Id == _paymentId)
                    .OrderByDescending(e => e.CreatedOn))
                {
                    table.Cell()
                        .Element(CellStyle)
                        .PaddingLeft(2)
                        .Text(item.Number)
                        .FontSize(8);
                    table.Cell()
                        .Element(CellStyle)
                        .AlignCenter()
                        .Text(item.CreatedOn.ToShortDate())
                        .FontSize(8);
                    table.Cell()
                        .Element(CellStyle)
                        .AlignRight()
                        .Text(item.Amount.FormattedValue)
                        .FontSize(8);
                }

                // This empty cell fills the number column so that the Total label falls under Date
                // and the amount falls under Paid.
                table.Cell();

                table.Cell()
                    .Padding(5)
                    .AlignMiddle()
                    .FontFamilyFallback()
                    .Text(Lang.Total)
                    .FontSize(8)
                    .SemiBold();

                // Shows the invoice's own AmountPaid, not a sum of the rows listed above. When the
                // list is filtered to one payment, the two can differ.
                table.Cell()
                    .Element(CellStyle)
                    .AlignRight()
                    .Text(_item.AmountPaid.FormattedValue)
                    .FontSize(8);

                // Spanning all three columns places the amount due on its own full-width row,
                // aligned right with a 10-point inset.
                table.Cell()
                    .ColumnSpan(3)
                    .Border(0)
                    .BorderColor(BorderColor)
                    .AlignRight()
                    .PaddingRight(10)
                    .Text($"{R.Total_UnPaid}  {_item.AmountDue.FormattedValue}")
                    .FontSize(12)
                    .SemiBold()
                    .FontColor(ColorForeground);
            });
        });
    }
}
