/*
 * Lays out a student's financial statement as a PDF. With copies the statement's campaign,
 * student, staff and school into the builder fields. ComposeHeader and ComposeBody then read those
 * fields to draw a school header with an optional logo, an intro, a table of the statement's
 * records and a cashier signing area. InvoiceStatementComponent draws that table from the same
 * FinancialStatement: one six-cell row per record, then a totals row.
 */
using galneTra.Academics.Reporting.Shared.Components;
using QuestPDF.Fluent;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using galneTra.Portal.ViewModels;
using System.Linq;

namespace galneTra.Academics.Reporting.Reports.Finance.StudentAccountStatement
{
  /// <summary>
  /// Student Account Statement report builder.
  /// </summary>
  public class StudentAccountStatementBuilder : PdfBuilder<FinancialStatement, StudentAccountStatementBuilder>
  {
    public StudentAccountStatementBuilder(ExportSettings settings) : base(settings)
    {
    }

    /// <summary>
    /// Fills the fields that ComposeHeader and ComposeBody read, then returns the base result so
    /// further With calls can be chained.
    /// </summary>
    public override StudentAccountStatementBuilder With(FinancialStatement model)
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
          // This empty relative item takes the leftover width, which pushes the logo to the right
          // edge.
          row.RelativeItem();

          // The logo shows unless the show_school_logo option turns it off. A null logo draws
          // nothing, while an empty byte array draws a 50 by 50 placeholder.
          if (GetOption("show_school_logo", true))
          {
            if (SchoolLogo is not null)
              row.AutoItem().PaddingTop(25).PaddingRight(5).Width(50).Image(SchoolLogo.Length != 0
                  ? SchoolLogo
                  : Placeholders.Image(50, 50));
          }

          // A fixed 5-point gap after the logo serves as the right margin.
          row.ConstantItem(5);
        });
      });
    }

    private protected override void ComposeBody(IContainer container)
    {
      container.PaddingVertical(20).Column(column =>
      {
        column.Spacing(5);
        // The title falls back to the generic statement name when the statement has no name, and
        // the footer is null when there is no campaign.
        column.Item().Element(e => ComposeIntro(e, Student,
                       title: Model.Name ?? R.Student_Account_Statement,
                       footer: Campaign?.Name));
        // The table receives the whole statement, so its rows and its totals come from one model.
        column.Item().Component(new InvoiceStatementComponent(Model));
        column.Item().PaddingTop(25).AlignCenter().Element(e => ComposeSigning(e,
                       // The signature is usually from the cashier.
                       R
                           .Signature___stamp_of_the_cashier));
      });
    }

    public class InvoiceStatementComponent : PdfComponent
    {
      private readonly FinancialStatement _item;

      public InvoiceStatementComponent(FinancialStatement item)
      {
        _item = item;
      }

      public override void Compose(IContainer container)
      {
        container.Table(table =>
        {
          // The index column is fixed at 70 points, and the label takes three shares of the
          // remaining width against one share for each other column. Every row below must add
          // exactly six cells, or the later cells shift into the wrong columns.
          table.ColumnsDefinition(columns =>
          {
            // Case: Index
            columns.ConstantColumn(70);
            // Case: Label
            columns.RelativeColumn(3);
            // Case: Due
            columns.RelativeColumn();
            // Case: Amount
            columns.RelativeColumn();
            // Case: Amount Paid
            columns.RelativeColumn();
            // Case: Amount Due
            columns.RelativeColumn();
          });

          table.Header(header =>
          {
            // #
            header
                .Cell()
                .Text("#")
                .Style(TableHeaderStyle);

            // Label
            header
              .Cell()
              .Text(R.Label)
              .Style(TableHeaderStyle);

            // Due
            header
              .Cell()
              .Text(R.Date_Due)
              .Style(TableHeaderStyle);

            // Amount
            header
              .Cell()
              .AlignCenter()
              .Text(R.Amount)
              .Style(TableHeaderStyle);

            // Amount Paid
            header
              .Cell()
              .AlignCenter()
              .Text(R.Collected_Amount)
              .Style(TableHeaderStyle);

            // Amount Due
            header
              .Cell()
              .AlignCenter()
              .Text(R.Remained_Amount)
              .Style(TableHeaderStyle);
          });

          int index = 0;

          // Rows run from the newest due date to the oldest. Because index is incremented before
          // it is formatted, the first row shows 0001 and the twelfth shows 0012.
          foreach (var item in _item.Records.OrderByDescending(e => e.DueOn))
          {
            #region Cells

            // Index
            table
              .Cell()
              .Element(CellStyle)
              .PaddingLeft(2)
              .Text($"{++index:D4}")
              .FontSize(8);

            // Label & Description
            table
              .Cell()
              .Element(CellStyle)
              .Text(item.Name)
              .FontSize(10)
              .SemiBold();

            table
              .Cell()
              .Element(CellStyle)
              .Text(item.DueOn.ToShortDate())
              .FontSize(8);

            // Amount
            table
              .Cell()
              .Element(CellStyle)
              .AlignRight()
              .Text(item.Amount.FormattedValue!)
              .FontSize(8);

            // Amount Paid
            table
              .Cell()
              .Element(CellStyle)
              .AlignRight()
              .Text(item.AmountPaid.FormattedValue!)
              .FontSize(8);

            // Amount Due
            table
              .Cell()
              .Element(CellStyle)
              .AlignRight()
              .Text(item.AmountDue.FormattedValue!)
              .FontSize(8);

            #endregion
          }

          // Total
          table
            .Cell()
            .ColumnSpan(2);

          // The empty cell spanning the index and label columns comes first, so this Total caption
          // sits under the due date column and the three sums line up with the amount columns.
          table
            .Cell()
            .Element(CellStyle)
            .AlignRight()
            .Text(Lang.Total)
            .FontSize(10)
            .SemiBold();

          // These totals are read from the statement itself, not summed from the listed records.
          table
            .Cell()
            .Element(CellStyle)
            .AlignRight()
            .Text(_item.Amount.FormattedValue!)
            .FontSize(8);

          table
            .Cell()
            .Element(CellStyle)
            .AlignRight()
            .Text(_item.AmountPaid.FormattedValue!)
            .FontSize(8);

          table
            .Cell()
            .Element(CellStyle)
            .AlignRight()
            .Text(_item.AmountDue.FormattedValue!)
            .FontSize(8);
        });
      }
    }
  }
}
