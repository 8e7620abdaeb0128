/*
 * Renders the students-in-arrears PDF from a FinancialStatement. With copies the campaign,
 * student, staff and school out of the statement into the builder before passing the model on to
 * the base builder, and the header, intro and body overrides then read that state. The header
 * shows the school block and an optional logo. The body stacks a centred title box, a table of the
 * statement's records with a totals row, and a cashier signing area. The nested component draws
 * that table from the statement it is given.
 */
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.Reporting.Shared.Components;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using QuestPDF.Drawing;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.Standard.Extensions;
using galneTra.Academics.ViewModels.Reports;

namespace galneTra.Academics.Reporting.Reports.Finance.StudentsInArrear;

public class StudentsInArrearBuilder : PdfBuilder<FinancialStatement, StudentsInArrearBuilder>
{
    public StudentsInArrearBuilder(ExportSettings settings) : base(settings) { }

    /// <summary>
    /// The compose overrides below read School and Campaign from these properties, so they are
    /// filled from the statement before the base builder receives it; the ! operators only silence
    /// null warnings and perform no null check.
    /// </summary>
    public override StudentsInArrearBuilder With(FinancialStatement model)
    {
        Campaign = model.Campaign!;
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
            column.Item()
                .Border(1)
                .BorderColor(BorderColor)
                .Background(BackgroundColor)
                .Row(row =>
                {
                    // The school block sits at the left of the bordered header row, inset 15
                    // points from the top and left edges.
                    row.AutoItem()
                        .PaddingTop(15)
                        .PaddingLeft(15)
                        .Component(new SchoolComponent(School));

                    // This relative spacer takes all leftover width, which pushes the logo to the
                    // right edge of the row.
                    row.RelativeItem();

                    // The logo is drawn only when the "show_school_logo" option is on (true is the
                    // fallback value) and SchoolLogo is not null; a zero-length array draws a 50
                    // by 50 placeholder image instead.
                    if (GetOption("show_school_logo", true) && SchoolLogo is not null)
                        row.AutoItem()
                            .PaddingTop(25)
                            .PaddingRight(5)
                            .Width(50)
                            .Image(SchoolLogo.Length != 0 ? SchoolLogo : Placeholders.Image(50, 50));

                    // The fixed 5-point item keeps the logo off the right border.
                    row.ConstantItem(5);
                });


        });

    }

    /// <summary>
    /// The heading always comes from R.List_of_students_in_arrears in upper case, whatever title is
    /// passed; the group and campaign lines come from the builder's Group and Campaign properties
    /// rather than from the arguments.
    /// </summary>
    private protected override void ComposeIntro(IContainer container, StudentModel? student = null, GroupModel? group = null, string? title = null, string? subTitle = null, string? footer = null)
    {
        container.Row(row =>
        {
            // Relative items on both sides share the spare width equally, which centres the
            // auto-sized title box.
            row.RelativeItem();
            row.AutoItem()
                .Background(BackgroundColor)
                .Padding(15)
                .PaddingHorizontal(100)
                .Column(column =>
                {
                    column.Item()
                        .AlignCenter()
                        .BorderBottom(0.5f)
                        .BorderColor(BorderColor)
                        .PaddingBottom(5)
                        .Text(R.List_of_students_in_arrears.ToUpper())
                        .FontColor(ColorForeground)
                        .FontSize(14)
                        .SemiBold();

                    if (subTitle.NotEmpty())
                        column.Item()
                            .AlignCenter()
                            .Text(subTitle)
                            .FontSize(13)
                            .Medium();

                    if(Group != null)
                        column.Item()
                            .AlignCenter()
                            .Text(Group.FullName)
                            .FontSize(13)
                            .Medium();

                    if (Campaign != null)
                        column.Item()
                            .AlignCenter()
                            .Text(Campaign.Name)
                            .FontSize(8);
                 });
            row.RelativeItem();
        });
    }

    private protected override void ComposeBody(IContainer container)
    {
        container.PaddingVertical(20)
            .Column(column =>
            {
                column.Spacing(5);

                // The intro receives the student, the statement's name as title and the campaign
                // name as subtitle.
                column.Item().Element
                (
                    e => ComposeIntro
                    (
                        e,
                        Student,
                        title: Model?.Name,
                        subTitle: Campaign?.Name
                    )
                );

                // The table is drawn for the whole statement, so Model has to be set through With
                // before the body is composed.
                column.Item().Component(new InvoiceStatementComponent(Model!));

                // The signing area sits 25 points below the table and is labelled for the
                // cashier's signature and stamp.
                column.Item()
                    .PaddingTop(25)
                    .AlignCenter()
                    .Element
                    (
                        e => ComposeSigning
                        (
                            e,
                            R
                                .Signature___stamp_of_the_cashier
                        )
                    );
            });
    }

    /// <summary>
    /// Draws one row per record and then a totals row; the totals come from the statement's own
    /// amounts.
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
                    // The index column is fixed at 25 points. The rest of the width is split into
                    // 8 shares: 3 for the name and 1 for each of the other five columns, so with
                    // 400 points left the name gets 150 and each other column gets 50.
                    columns.ConstantColumn(25);
                    columns.RelativeColumn(3);
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                });

                table.Header(header =>
                {
                    header.Cell().Text("#");
                    header.Cell().Text(Lang.Name).Style(TableHeaderStyle);
                    header.Cell().Text(R.Phone).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(R.Amount).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(R.Collected_Amount).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(R.Remained_Amount).Style(TableHeaderStyle);
                    header.Cell().AlignCenter().Text(R.Advancement).Style(TableHeaderStyle);
                });

                // The row number starts at 1, and the post-increment prints 1, 2, 3 and so on down
                // the table.
                var index = 1;

                foreach (var entity in _item.Records)
                {
                    table.Cell().Element(CellStyle).Text(index++.ToString());

                    // When a record's Name is null, the AccountBookName is shown instead.
                    table.Cell().Element(CellStyle).Text((entity.Name ?? entity.AccountBookName)!)
                        .FontSize(10)
                        .SemiBold();

                    table.Cell().Element(CellStyle).Text(entity.Number!)
                        .FontSize(8);

                    table.Cell().Element(CellStyle).AlignRight().Text(entity.Amount.FormattedValue)
                        .FontSize(8);

                    table.Cell().Element(CellStyle).AlignRight().Text(entity.AmountPaid.FormattedValue)
                        .FontSize(8);

                    table.Cell().Element(CellStyle).AlignRight().Text(entity.AmountDue.FormattedValue)
                        .FontSize(8);

                    // A null advancement becomes 0 before it is formatted as a percentage.
                    table.Cell().Element(CellStyle).AlignRight().Text(entity.Advancement.GetValueOrDefault().ToPercent())
                        .FontSize(8);
                }

                // The totals row begins with an empty cell spanning the # and name columns.
                // "Total" then falls under Phone, and the four values line up under their headers,
                // so 2 + 1 + 4 cells fill all 7 columns.
                table.Cell().ColumnSpan(2);

                table.Cell().Element(CellStyle).AlignRight().Text(Lang.Total)
                    .FontSize(10)
                    .SemiBold();


                // These are the statement-level amounts, not sums of the rows drawn above.
                table.Cell().Element(CellStyle).AlignRight().Text(_item.Amount.FormattedValue)
                    .FontSize(8);

                table.Cell().Element(CellStyle).AlignRight().Text(_item.AmountPaid.FormattedValue)
                    .FontSize(8);

                table.Cell().Element(CellStyle).AlignRight().Text(_item.AmountDue.FormattedValue)
                    .FontSize(8);

                table.Cell().Element(CellStyle).AlignRight().Text(_item.Advancement.ToPercent())
                    .FontSize(8);
            });
        }
    }
}
