/*
 * Lays out a six-column QuestPDF table from the invoice items given to the constructor. Compose
 * writes a header row and then adds body cells one at a time, because QuestPDF fills a table left
 * to right and starts a new row after every sixth cell. All rows for items that have installments
 * come first, followed by all rows for items that have none. An empty item list yields a table
 * with only the header row.
 */
using System.Collections.Generic;
using System.Linq;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;
using item=galneTra.Platform.ViewModels.Finances.InvoiceItems.InvoiceItemModel;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

using Models.Shared;
using Standard.Extensions;
using ViewModels.Finances.InvoiceItems;

/// <summary>
/// The component keeps no state beyond the item list, so each Compose call rebuilds the whole table
/// from that list.
/// </summary>
public class InvoicePaymentsComponent(IList<InvoiceItemModel> items) : PdfComponent
{
    /// <summary>
    /// The reference to the caller's list is stored rather than copied, so items added or changed
    /// before Compose runs appear in the output.
    /// </summary>
    private readonly IList<item> _items = items;
    
    public override void 
    Compose(IContainer container)
    {
        container
            .Table
            (table =>
                {
                    // The order of these definitions fixes which column each cell lands in; the
                    // header and both row loops must add their six cells in this same order.
                    table.ColumnsDefinition
                        (columns =>
                            {
                                // The first column has a fixed width of 70 points, and the five
                                // relative columns below share the remaining width equally.
                                columns.ConstantColumn(70);
                                columns.RelativeColumn();
                                columns.RelativeColumn();
                                columns.RelativeColumn();
                                columns.RelativeColumn();
                                columns.RelativeColumn();
                            }
                        );
                    
                    // QuestPDF repeats a table header on every page the table spans, so long
                    // invoices keep their column titles.
                    table.Header
                        (header =>
                            {
                                header
                                    .Cell()
                                    .Text(Geo.Standard.Lang.NumberSymbol)
                                    .Style(TableHeaderStyle);
                                
                                header
                                    .Cell()
                                    .Text(Geo.Standard.Lang.Label)
                                    .Style(TableHeaderStyle);
                                
                                header
                                    .Cell()
                                    .AlignRight()
                                    .Text(Geo.Standard.Lang.Date_Due)
                                    .Style(TableHeaderStyle);
                                
                                header
                                    .Cell()
                                    .AlignRight()
                                    .Text(Geo.Standard.Lang.Date_Paid)
                                    .Style(TableHeaderStyle);
                                
                                header
                                    .Cell()
                                    .AlignRight()
                                    .Text(Geo.Standard.Lang.Amount)
                                    .Style(TableHeaderStyle);
                                
                                header
                                    .Cell()
                                    .AlignCenter()
                                    .Text(Geo.Standard.Lang.Paid)
                                    .Style(TableHeaderStyle);
                            }
                        );

                    // Items with payments come first, in list order, whatever their position
                    // relative to unpaid items in the original list.
                    foreach (var item in _items.Where(e=>e.Installments.Any()))
                    {
                        // One row is written per installment, so an item with three installments
                        // produces three rows that repeat its name, due date and amount.
                        foreach (var payment in item.Installments)
                        {
                            // Installment rows take their number from the payment, while unpaid
                            // rows further down use the item's own number.
                            table
                                .Cell()
                                .Element(CellStyle)
                                .PaddingLeft(2)
                                .Text(payment.Number)
                                .FontSize(8);
                            
                            table
                                .Cell()
                                .Element(CellStyle)
                                .Text(item.Name)
                                .FontSize(8);

                            table
                                .Cell()
                                .Element(CellStyle)
                                .AlignRight()
                                .Text(item.DueOn.ToShortDate())
                                .FontSize(8);
                            
                            table
                                .Cell()
                                .Element(CellStyle)
                                .AlignRight()
                                .Text(payment.CreatedOn.ToShortDate())
                                .FontSize(8);

                            // This cell shows the item's full amount on every installment row
                            // rather than a share of it; the payment's own amount goes in the last
                            // column.
                            table
                                .Cell()
                                .Element(CellStyle)
                                .AlignRight()
                                .Text(item.Amount.FormattedValue)
                                .FontSize(8);
                            
                            // The amount paid by this one installment, so the rows for one item
                            // each show a separate payment.
                            table
                                .Cell()
                                .Element(CellStyle)
                                .AlignRight()
                                .Text(payment.Amount.FormattedValue)
                                .FontSize(8);
                        }
                    }
                    
                    // items not paid yet...
                    foreach (var item in _items.Where(e=>!e.Installments.Any()))
                    {
                        // Each unpaid item produces exactly one row, and it still needs all six
                        // cells so the following rows stay aligned with the columns.
                        table
                            .Cell()
                            .Element(CellStyle)
                            .PaddingLeft(2)
                            .Text(item.Number)
                            .FontSize(8);
                            
                        table
                            .Cell()
                            .Element(CellStyle)
                            .Text(item.Name)
                            .FontSize(8);

                        table
                            .Cell()
                            .Element(CellStyle)
                            .AlignRight()
                            .Text(item.DueOn.ToShortDate())
                            .FontSize(8);
                        
                        // empty date paid..
                        table
                            .Cell()
                            .Element(CellStyle)
                            .Text(string.Empty);

                        // This cell is filled the same way as in the installment rows, so paid and
                        // unpaid rows read alike in this column.
                        table
                            .Cell()
                            .Element(CellStyle)
                            .AlignRight()
                            .Text(item.Amount.FormattedValue)
                            .FontSize(8);
                            
                        // The zero amount copies Country and Currency from the item's amount so
                        // that it is formatted like the item amount beside it, for example with
                        // the same currency instead of a bare 0.
                        table
                            .Cell()
                            .Element(CellStyle)
                            .AlignRight()
                            .Text
                                (new MoneyModel
                                    {
                                        Country  = item.Amount.Country, 
                                        Currency = item.Amount.Currency, 
                                        Value    = 0.0M
                                    }.FormattedValue)
                            .FontSize(8);
                    }
                }
            );
    }
}
