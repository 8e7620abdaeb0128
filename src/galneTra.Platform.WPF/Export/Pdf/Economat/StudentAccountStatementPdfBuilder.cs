/*
 * Builds a student account statement. With copies the statement's campaign, student, staff and
 * school into the base builder's shared properties, which the header and body composers read
 * alongside Model. The header shows the school block and an optional logo. The body shows an intro
 * titled with the statement's name, the statement table and the cashier signature area.
 */
using galneTra.Platform.WPF.Export.Pdf.Shared;

namespace galneTra.Platform.WPF.Export.Pdf.Economat;

public class StudentAccountStatementPdfBuilder(WpfSettings settings)
    : PdfBuilder<FinancialStatement, StudentAccountStatementPdfBuilder>(settings)
{
    public override StudentAccountStatementPdfBuilder With(FinancialStatement model)
    {
        Campaign = model.Campaign;
        Student = model.Student;
        Staff = model.Staff;
        School = model.School;
        return base.With(model);
    }

    private protected override void ComposeHeader(IContainer container)
    {
        container.Column(column =>
        {
            column.Spacing(10);
            column.Item().Border(1).BorderColor(BorderColor).Background(BackgroundColor).Row(row =>
            {
                row.AutoItem().PaddingTop(15).PaddingLeft(15).Component(new SchoolComponent(School));
                row.RelativeItem();
                // The logo cell is added only when _showSchoolLogo is set and a logo exists; an
                // empty byte array still gets a 50 by 50 placeholder image, so the header keeps
                // its layout.
                if (_showSchoolLogo && SchoolLogo is not null)
                    row.AutoItem().PaddingRight(5).PaddingTop(25).Width(50)
                        .Image(SchoolLogo.Length != 0 ? SchoolLogo : Placeholders.Image(50, 50));
                // A fixed 5-point cell keeps a right margin after the logo, or after the
                // stretching cell when no logo is drawn.
                row.ConstantItem(5);
            });
        });
    }

    private protected override void ComposeBody(IContainer container)
    {
        container.PaddingVertical(20).Column(column =>
        {
            column.Spacing(5);
            column.Item().Element(e =>
            {
                ComposeIntro(e, Student,
                    null,
                    Model.Name,
                    null,
                    Campaign?.Name);
            });

            column.Item().Component(new InvoiceStatementComponent(Model));
            column.Item().PaddingTop(25).AlignCenter().Element(e => { ComposeSigning(e, Lang.Signature___stamp_of_the_cashier); });
        });
    }


    /// <summary>
    /// Draws a six-column table: a fixed 70-point number column, then a label column three times as
    /// wide as each of the four value columns.
    /// </summary>
    public class InvoiceStatementComponent(FinancialStatement item) : PdfComponent
    {
        private readonly FinancialStatement _item = item;

        public override void Compose(IContainer container)
        {
            container.Table(table =>
            {
                table.ColumnsDefinition(columns =>
                {
                    columns.ConstantColumn(70);
                    columns.RelativeColumn(3);
                    columns.RelativeColumn(1);
                    columns.RelativeColumn(1);
                    columns.RelativeColumn(1);
                    columns.RelativeColumn(1);
                });

                table.Header(header =>
                {
                    header.Cell().Text("#").Style(TableHeaderStyle);
                    header.Cell().Text(Lang.Label).Style(TableHeaderStyle);
                    header.Cell().Text(Lang.Date_Due).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(Lang.Amount).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(Lang.Collected_Amount).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(Lang.Remained_Amount).Style(TableHeaderStyle);
                });

                // Each record fills exactly six cells in order, so the table wraps them into one
                // row; an empty Records list leaves only the header and the totals row.
                foreach (var invoiceItemModel in _item.Records)
                {
                    table.Cell().Element(CellStyle).PaddingLeft(2).Text(invoiceItemModel.Number)
                        .FontSize(8);
                    table.Cell().Element(CellStyle).Text(invoiceItemModel.Name)
                        .FontSize(10).SemiBold();
                    table.Cell().Element(CellStyle).Text(invoiceItemModel.DueOn.ToShortDate())
                        .FontSize(8);
                    
                    table.Cell().Element(CellStyle).AlignRight().Text(invoiceItemModel.Amount.FormattedValue).FontSize(8);
                    table.Cell().Element(CellStyle).AlignRight().Text(invoiceItemModel.PaidAmount.FormattedValue).FontSize(8);
                    table.Cell().Element(CellStyle).AlignRight().Text(invoiceItemModel.RemainedAmount.FormattedValue)
                        .FontSize(8);
                }

                // The totals row also needs six cells: one blank spanning the number and label
                // columns, the Total caption under the due-date column, then three sums.
                table.Cell().ColumnSpan(2);
                table.Cell().Element(CellStyle).AlignRight()
                    .Text(Lang.Total).FontSize(10)
                    .SemiBold();

                // The totals come from the statement's own Amount, PaidAmount and RemainedAmount
                // rather than from summing the records here.
                table.Cell().Element(CellStyle).AlignRight().Text(_item.Amount.FormattedValue)
                    .FontSize(8);
                table.Cell().Element(CellStyle).AlignRight().Text(_item.PaidAmount.FormattedValue)
                    .FontSize(8);
                table.Cell().Element(CellStyle).AlignRight().Text(_item.RemainedAmount.FormattedValue).FontSize(8);
            });
        }
    }
}
