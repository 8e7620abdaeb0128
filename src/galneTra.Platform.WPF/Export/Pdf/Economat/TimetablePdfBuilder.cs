/*
 * Lays out a one-page weekly timetable with QuestPDF from a list of DaySchedule models. The body
 * stacks three parts: a title block, the timetable grid, and a footer line with the city and
 * today's date. TimetableComponent builds the grid by handing callbacks to TimetableDrawer.
 * Through those callbacks the drawer first reports column widths and day headers, then time slots,
 * background grid cells and lessons, each with its table position. The columns and header are
 * defined lazily on the first time slot, so they need the lists that the earlier callbacks filled.
 */
using galneTra.Platform.Calendar;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;
using galneTra.Platform.ViewModels.Schools;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using galneTra.Platform.WPF.Shared.Server;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Platform.WPF.Export.Pdf.Economat;

/// <summary>
/// Model is the list of DaySchedule handed to the builder, and it is passed unchanged to the
/// timetable component.
/// </summary>
public class TimetablePdfBuilder(WpfSettings settings) : PdfBuilder<IList<DaySchedule>, TimetablePdfBuilder>(settings)
{
    /// <summary>
    /// Leaves the page header empty, so the title block is drawn at the top of the body instead.
    /// </summary>
    private protected override void ComposeHeader(IContainer container)
    {
    }

    private protected override void ComposeBody(IContainer container)
    {
        container.PaddingTop(0)
                 .Column(column =>
                 {
                     column.Spacing(5);
                     // The title comes from Lang.Weekly_Timetable, and the school and campaign
                     // names are read null-safely.
                     column.Item().Element(e => ComposeIntro(e, default, default, Lang.Weekly_Timetable, School?.Name, Campaign?.Name));
                     column.Item().Component(new TimetableComponent(Model));
                     column.Item()
                           .PaddingTop(10)
                           .AlignCenter()
                           .Element(e =>
                           {
                               e.AlignCenter()
                                .Text(text =>
                                 {
                                     // When School or Address is null, the ?. chain short-circuits
                                     // to null before Sentencize runs, and string concatenation
                                     // treats that null as empty. The footer then holds only the
                                     // Lang.Compose__the_ text and the current short date.
                                     text.Span(School?.Address?.City.Sentencize() + Lang.Compose__the_ + DateTimeOffset.Now.ToShortDate())
                                         .FontSize(8)
                                         .FontColor("#616161");
                                 });
                           });
                 });
    }

    /// <summary>
    /// Draws the timetable grid as a QuestPDF table, with one cell per drawer callback.
    /// </summary>
    public class TimetableComponent : PdfComponent
    {
        private readonly IList<DaySchedule> _items;

        public TimetableComponent(IList<DaySchedule> items)
        {
            _items = items;
        }

        public override void Compose(IContainer container)
        {
            // The outer frame draws only the side and bottom borders, because every hour cell and
            // lesson cell draws its own top border.
            container.BorderVertical(1)
                     .BorderBottom(1)
                     .BorderColor(BorderColor)
                     .Table(table =>
                      {
                          // Builds a new drawer on every Compose call, so the grid always reflects
                          // the current _items.
                          TimetableDrawer drawer = new TimetableDrawer(_items);
                          List<(DayOfWeek, int)> tableHeaders = [];
                          List<double?> tableColumns = [];

                          Action<TableCellDescriptor> tableHeaderAction = header =>
                          {
                              // Leaves the first header cell blank, before any day label.
                              header.Cell();

                              foreach ((DayOfWeek key, int value) in tableHeaders)
                              {
                                  // Drawer columns are shifted by one to match QuestPDF's 1-based
                                  // column numbers. The label is the resource string named after
                                  // the DayOfWeek value, for example the entry named "Monday",
                                  // looked up in Lang.Culture.
                                  header.Cell()
                                        .Column((uint)value + 1)
                                        .AlignCenter()
                                        .Padding(5)
                                        .Text(Lang.ResourceManager.GetString(key.ToString(), Lang.Culture))
                                        .Style(TableHeaderStyle);
                              }
                          };

                          Action<TableColumnsDefinitionDescriptor> tableColumnsAction = columns =>
                          {
                              foreach (double? item in tableColumns)
                              {
                                  // A null width becomes a relative column that shares the
                                  // leftover width. A number becomes a fixed column of that many
                                  // points.
                                  if (item is double width)
                                  {
                                      columns.ConstantColumn((float)width);
                                  }
                                  else
                                  {
                                      columns.RelativeColumn();
                                  }
                              }
                          };

                          // The table's columns and header may be defined only once, so this flag
                          // makes that happen on the first time-slot item alone. The column and
                          // header lists must already be complete by then.
                          bool isTableHeaderDefined = false;

                          drawer.Draw(column => tableColumns.Add(column),
                                      null,
                                      header => tableHeaders.Add(header),
                                      item =>
                                      {
                                          (TimeSpan timeSpan, int column, int row, int rowSpan) = item;

                                          if (!isTableHeaderDefined)
                                          {
                                              table.ColumnsDefinition(tableColumnsAction);

                                              table.Header(tableHeaderAction);

                                              isTableHeaderDefined = true;
                                          }

                                          // Each grid row is one point tall, so a cell spanning 30
                                          // rows gets a fixed height of 30 points.
                                          float cellHeight = 1f;

                                          // Only full hours get a label with a top border. For
                                          // example, 09:00 prints "09:00", while 09:15 gives an
                                          // empty cell with just a right border, so quarter-hour
                                          // slots stay unmarked.
                                          if (timeSpan.Minutes == 0)
                                          {
                                              table.Cell()
                                                   .Column((uint)column + 1)
                                                   .Row((uint)row)
                                                   .RowSpan((uint)rowSpan)
                                                   .Height(cellHeight * rowSpan)
                                                   .BorderVertical(1)
                                                   .BorderTop(1)
                                                   .BorderColor(BorderColor)
                                                   .Padding(5)
                                                   .AlignMiddle()
                                                   .Element(Extensions.FontFamilyFallback)
                                                   .AlignCenter()
                                                   .Text(timeSpan.ToString(@"hh\:mm"));
                                          }
                                          else
                                          {
                                              table.Cell()
                                                   .Column((uint)column + 1)
                                                   .Row((uint)row)
                                                   .RowSpan((uint)rowSpan)
                                                   .Height(cellHeight * rowSpan)
                                                   .BorderRight(1)
                                                   .BorderColor(BorderColor);
                                          }
                                      },
                                      item =>
                                      {
                                          (int column, int row) = item;

                                          // Background cells fill each row and column position
                                          // with a faint 0.6-point bottom line. This gives light
                                          // guide lines under the lessons.
                                          table.Cell()
                                               .Column((uint)column + 1)
                                               .Row((uint)row)
                                               .BorderBottom(.6f)
                                               .BorderColor("#f5f5f5");
                                      },
                                      null,
                                      item =>
                                      {
                                          (ScheduleEvent @event, int column, int row, int rowSpan) = item;

                                          // A lesson spans rowSpan rows from its start row and is
                                          // fully bordered. It shows the discipline in 9-point
                                          // semibold, then the activity and the room in 6 points.
                                          // The activity and room lines are added only when
                                          // NotEmpty passes, which is why the null-forgiving !
                                          // follows.
                                          table.Cell()
                                               .Column((uint)column + 1)
                                               .Row((uint)row)
                                               .RowSpan((uint)rowSpan)
                                               .Border(1)
                                               .BorderColor(BorderColor)
                                               .AlignCenter()
                                               .AlignMiddle()
                                               .Element(Extensions.FontFamilyFallback)
                                               .Column(eventColumn =>
                                               {
                                                   eventColumn.Item().AlignCenter().Text(@event.Discipline).FontSize(9).SemiBold().FontColor(ColorForeground);

                                                   if (@event.Activity.NotEmpty())
                                                   {
                                                       eventColumn.Item().AlignCenter().Text(@event.Activity!).FontSize(6).FontColor(ColorForeground);
                                                   }

                                                   if (@event.Room.NotEmpty())
                                                   {
                                                       eventColumn.Item().AlignCenter().Text(@event.Room!).FontSize(6).FontColor(ColorForeground);
                                                   }
                                               });
                                      });
                      });
        }
    }
}
