/*
 * Lays out a weekly timetable as a PDF page. The body stacks three parts: a title block with
 * school, organization and campaign names, a table built by a nested component, and a centred
 * footer line with city and date. The component passes callbacks to a TimetableDrawer built from
 * the day schedules. Those callbacks collect column widths and day headers into local lists and
 * place time labels, row lines and event blocks into a QuestPDF table by column, row and row span.
 * The table's columns and header are registered only when the first cell arrives.
 */
using galneTra.Academics.Calendar;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Platform.Standard.Extensions;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Reports.Finance
    .Timetable;

/// <summary>
/// Builds the PDF from a list of day schedules; the page header is left empty, so the title block
/// is drawn as the first part of the body.
/// </summary>
public class TimetableBuilder(ExportSettings settings)
    : PdfBuilder<IList<DaySchedule>, TimetableBuilder>(settings)
{
    private protected override void ComposeHeader(IContainer container)
    {
    }

    private protected override void ComposeBody(IContainer container)
    {
        container
            .PaddingTop(0)
            .Column(column =>
            {
                column.Spacing(5);

                // School and Campaign may be null; the null-conditional chains then pass null for
                // the subtitle or footer.
                column.Item()
                    .Element(e => ComposeIntro(
                        e,
                        title: R.Weekly_Timetable,
                        subtitle: School
                            ?.Organization?.Name,
                        footer: Campaign?.Name));

                column.Item()
                    .Component(new TimetableComponent(Model));

                // If any link from School to City is null, the whole chain yields null and string
                // concatenation treats it as empty, so the line starts directly with the
                // R.Compose__the_ text, followed by the current local date.
                column.Item()
                    .PaddingTop(10)
                    .AlignCenter()
                    .Element(e => e.AlignCenter()
                        .Text(text => text
                            .Span(
                                School
                                    ?.Organization
                                    ?.Address
                                    ?.City
                                    .Sentencize()
                                + R
                                    .Compose__the_
                                + DateTimeOffset
                                    .Now
                                    .ToShortDate())
                            .FontColor(
                                Colors.Grey
                                    .Darken2)
                            .FontSize(
                                8)));
            });
    }

    /// <summary>
    /// Draws the timetable grid itself; the callbacks below receive their positions from
    /// TimetableDrawer, and this class only turns each callback into a table cell.
    /// </summary>
    public class TimetableComponent(IList<DaySchedule> items)
        : PdfComponent
    {
        private readonly IList<DaySchedule> _items = items;

        public override void Compose(IContainer container)
        {
            container
                .BorderVertical(1)
                .BorderBottom(1)
                .BorderColor(BorderColor)
                .Table(table =>
                {
                    // Column widths, headers, cells, lines and events are all reported to the
                    // callbacks passed to Draw further down.
                    var drawer = new TimetableDrawer(_items);

                    // Filled by the drawer's header and width callbacks, and read later by the two
                    // actions below when the table's columns and header are defined.
                    var tableHeaders = new List<(DateTimeOffset, int)>();
                    var tableColumns = new List<double?>();

                    // The first, unpositioned header cell is the corner above the leftmost column,
                    // so day headers are placed at the drawer's column index plus one. Under
                    // checked, a negative index throws OverflowException instead of wrapping. Day
                    // names are looked up in the resources by the English DayOfWeek name, such as
                    // "Monday", in R.Culture.
                    Action<TableCellDescriptor> tableHeaderAction = header =>
                    {
                        header.Cell();

                        foreach (var (date, column) in tableHeaders)
                        {
                            header.Cell()
                                .Column(checked((uint)column + 1))
                                .AlignCenter()
                                .Padding(5)
                                .Text(R.ResourceManager.GetString(
                                    date.DayOfWeek.ToString(),
                                    R.Culture))
                                .Style(TableHeaderStyle);
                        }
                    };

                    // A width reported as null becomes an equal-share relative column, and any
                    // other width becomes a fixed column of that many points.
                    Action<TableColumnsDefinitionDescriptor> tableColumnsAction = columns =>
                    {
                        foreach (var width in tableColumns)
                        {
                            if (width.HasValue)
                            {
                                columns.ConstantColumn((float)width.Value);
                            }
                            else
                            {
                                columns.RelativeColumn();
                            }
                        }
                    };

                    // Ensures the columns and header are defined exactly once, at the first cell
                    // callback. Only widths and headers collected before that callback reach the
                    // table, and if no cell is reported at all, the table gets no columns or
                    // header.
                    var isTableHeaderDefined = false;

                    drawer.Draw(
                        width => tableColumns.Add(width),
                        null,
                        header => tableHeaders.Add(header),
                        cell =>
                        {
                            var (time, column, row, rowSpan) = cell;

                            if (!isTableHeaderDefined)
                            {
                                table.ColumnsDefinition(tableColumnsAction);
                                table.Header(tableHeaderAction);

                                isTableHeaderDefined = true;
                            }

                            // Each grid row is one point high, so a cell spanning 30 rows is 30
                            // points tall; this scale keeps time labels and empty slots in
                            // proportion to their span.
                            var height = 1f;

                            // Only slots that start on the full hour, where minutes are 0, get a
                            // bordered label such as "08:00". Other slots return below as empty
                            // cells with just a right border, so hour labels are not repeated.
                            if (time.Minutes == 0)
                            {
                                table.Cell()
                                    .Column(checked((uint)column + 1))
                                    .Row(checked((uint)row))
                                    .RowSpan(checked((uint)rowSpan))
                                    .Height(height * rowSpan)
                                    .BorderVertical(1)
                                    .BorderTop(1)
                                    .BorderColor(BorderColor)
                                    .Padding(5)
                                    .AlignMiddle()
                                    .FontFamilyFallback()
                                    .AlignCenter()
                                    .Text(time.ToString(@"hh\:mm"));

                                return;
                            }

                            table.Cell()
                                .Column(checked((uint)column + 1))
                                .Row(checked((uint)row))
                                .RowSpan(checked((uint)rowSpan))
                                .Height(height * rowSpan)
                                .BorderRight(1)
                                .BorderColor(BorderColor);
                        },
                        line =>
                        {
                            // Each reported line becomes a single-row cell with only a thin
                            // light-grey bottom border, drawing a faint rule across that position.
                            var (column, row) = line;

                            table.Cell()
                                .Column(checked((uint)column + 1))
                                .Row(checked((uint)row))
                                .BorderBottom(0.6f)
                                .BorderColor(Colors.Grey.Lighten4);
                        },
                        null,
                        item =>
                        {
                            // An event fills its column across rowSpan rows with a full border.
                            // The discipline is always shown, while activity and room lines are
                            // added only when NotEmpty is true for them.
                            var (@event, column, row, rowSpan) = item;

                            table.Cell()
                                .Column(checked((uint)column + 1))
                                .Row(checked((uint)row))
                                .RowSpan(checked((uint)rowSpan))
                                .Border(1)
                                .BorderColor(BorderColor)
                                .AlignCenter()
                                .AlignMiddle()
                                .FontFamilyFallback()
                                .Column(eventColumn =>
                                {
                                    eventColumn.Item()
                                        .AlignCenter()
                                        .Text(@event.Discipline)
                                        .FontSize(9)
                                        .SemiBold()
                                        .FontColor(ColorForeground);

                                    if (@event.Activity.NotEmpty())
                                    {
                                        eventColumn.Item()
                                            .AlignCenter()
                                            .Text(@event.Activity)
                                            .FontSize(6)
                                            .FontColor(ColorForeground);
                                    }

                                    if (@event.Room.NotEmpty())
                                    {
                                        eventColumn.Item()
                                            .AlignCenter()
                                            .Text(@event.Room)
                                            .FontSize(6)
                                            .FontColor(ColorForeground);
                                    }
                                });
                        });
                });
        }
    }
}
