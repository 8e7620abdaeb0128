/*
 * Renders a list of students with unpaid fees as a PDF by filling the base builder's header, intro
 * and body steps. With copies the campaign, student, staff and school from the statement into
 * builder fields, and the compose methods read them from there. The body stacks the intro, a table
 * built from the statement's records, and a cashier signing block. The table numbers each record,
 * prints its amounts and ends with a totals row read from the statement rather than summed here.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using galneTra.Platform.WPF.Shared.Server;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using Lang = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.WPF.Export.Pdf.Economat;

public class StudentsInArrearPdfBuilder : PdfBuilder<FinancialStatement, StudentsInArrearPdfBuilder>
{
    public StudentsInArrearPdfBuilder(WpfSettings settings) : base(settings) { }

    /// <summary>
    /// The null-forgiving operators assume the statement always carries a student, staff and
    /// school. Campaign is left nullable and is checked before the intro uses it.
    /// </summary>
    public override StudentsInArrearPdfBuilder With(FinancialStatement model)
    {
        Campaign = model.Campaign;
        Student = model.Student!;
        Staff = model.Staff!;
        School = model.School!;

        return base.With(model);
    }

    private protected override void ComposeHeader(IContainer container)
    {
        container.Column(column =>
        {
            column.Spacing(10);

            column.Item().Border(1).BorderColor(BorderColor).Background(BackgroundColor).Row(row =>
            {
                row.AutoItem()
                    .PaddingTop(15)
                    .PaddingLeft(15)
                    .Component(new SchoolComponent(School));

                // This empty relative item takes all leftover width, so the school block keeps its
                // natural width and the logo is pushed to the right edge.
                row.RelativeItem();

                // The logo is drawn only when the flag is set and the bytes are not null. An empty
                // byte array draws a 50 by 50 placeholder image instead.
                if (_showSchoolLogo && SchoolLogo is not null)
                    row.AutoItem()
                        .PaddingTop(25)
                        .PaddingRight(5)
                        .Width(50)
                        .Image(SchoolLogo.Length > 0 ? SchoolLogo : Placeholders.Image(50, 50));

                row.ConstantItem(5);
            });
        });
    }

    private protected override void ComposeIntro(IContainer container, StudentModel? student = default, GroupModel? group = default, string? title = default, string? subTitle = default, string? footer = default)
    {
        // Two relative items on either side share the spare width equally, which centres the
        // shaded title block.
        container.Row(row =>
        {
            row.RelativeItem();

            row.AutoItem().Background(BackgroundColor).Padding(15).PaddingHorizontal(100).Column(column =>
            {
                column.Item().AlignCenter().BorderBottom(.5f).BorderColor(BorderColor).PaddingBottom(5).Text(Lang.List_of_students_in_arrears.ToUpper()).SemiBold().FontSize(14).FontColor(ColorForeground);

                // ComposeBody passes the campaign name as subTitle, so that name can print here at
                // size 13 and again below at size 8.
                if (subTitle.NotEmpty()) column.Item().AlignCenter().Text(subTitle).FontSize(13).Medium();
                if (Group is not null) column.Item().AlignCenter().Text(Group.FullName).FontSize(13).Medium();
                if (Campaign is not null) column.Item().AlignCenter().Text(Campaign.Name).FontSize(8);
            });

            row.RelativeItem();
        });
    }

    private protected override void ComposeBody(IContainer container)
    {
        container.PaddingVertical(20).Column(column =>
        {
            column.Spacing(5);

            column.Item().Element(e => ComposeIntro(e, Student, title: Model?.Name, subTitle: Campaign?.Name));
            column.Item().Component(new InvoiceStatementComponent(Model));

            column.Item().PaddingTop(25).AlignCenter().Element(e => ComposeSigning(e, Lang.Signature___stamp_of_the_cashier));
        });
    }

    public class InvoiceStatementComponent(FinancialStatement item) : PdfComponent
    {
        private readonly FinancialStatement _item = item;

        public override void Compose(IContainer container)
        {
            container.Table(table =>
            {
                // The 25-point first column holds the row number. The six relative columns split
                // the remaining width into 8 shares: 3 for the name and 1 each for the other five.
                table.ColumnsDefinition(columns =>
                {
                    columns.ConstantColumn(25);
                    columns.RelativeColumn(3);
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                });

                // QuestPDF repeats table header cells at the top of every page the table spans.
                table.Header(header =>
                {
                    header.Cell().Text("#");
                    header.Cell().Text(Lang.Name).Style(TableHeaderStyle);
                    header.Cell().Text(Lang.Phone).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(Lang.Amount).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(Lang.Collected_Amount).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(Lang.Remained_Amount).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(Lang.Advancement).Style(TableHeaderStyle);
                });

                // The counter starts at 1 and post-increments, so the rows read 1, 2, 3 and so on.
                var i = 1;
                foreach (var record in _item.Records)
                {
                    // Cells fill the seven columns left to right, so each record must emit exactly
                    // seven cells. A missing or extra cell would shift every later row.
                    table.Cell().Element(CellStyle).Text((i++).ToString());

                    table.Cell().Element(CellStyle).Text(record.Name).FontSize(10).SemiBold();
                    table.Cell().Element(CellStyle).Text(record.Number).FontSize(8);
                    table.Cell().Element(CellStyle).AlignRight().Text(record.Amount.FormattedValue).FontSize(8);
                    table.Cell().Element(CellStyle).AlignRight().Text(record.PaidAmount.FormattedValue).FontSize(8);
                    table.Cell().Element(CellStyle).AlignRight().Text(record.RemainedAmount.FormattedValue).FontSize(8);
                    // A null Advancement is printed as whatever ToPercent makes of the default
                    // zero.
                    table.Cell().Element(CellStyle).AlignRight().Text(record.Advancement.GetValueOrDefault().ToPercent()).FontSize(8);
                }

                // An empty cell spanning two columns plus the Total label makes three cells. The
                // four total cells after it then line up under the amount columns (2 + 1 + 4 = 7).
                table.Cell().ColumnSpan(2);
                table.Cell().Element(CellStyle).AlignRight().Text(Lang.Total).FontSize(10).SemiBold();

                table.Cell().Element(CellStyle).AlignRight().Text(_item.Amount.FormattedValue).FontSize(8);
                table.Cell().Element(CellStyle).AlignRight().Text(_item.PaidAmount.FormattedValue).FontSize(8);
                table.Cell().Element(CellStyle).AlignRight().Text(_item.RemainedAmount.FormattedValue).FontSize(8);
                table.Cell().Element(CellStyle).AlignRight().Text(_item.Advancement.ToPercent()).FontSize(8);
            });
        }
    }
}
