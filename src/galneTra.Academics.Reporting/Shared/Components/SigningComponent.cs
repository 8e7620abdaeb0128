/*
 * Draws a signature box inside a row: a bordered panel 70 points tall and at least 200 wide,
 * holding the staff member's full name, a title line and a date line. The date is read from the
 * clock each time Compose runs, and the address only decides whether a city goes in front of it.
 */
using QuestPDF.Helpers;
using galneTra.Platform.Standard.Extensions;
using galneTra.Academics.ViewModels.Resources;
using QuestPDF.Infrastructure;
using QuestPDF.Fluent;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Shared.Addresses;

namespace galneTra.Academics.Reporting.Shared.Components;

public class SigningComponent(StaffModel staff, AddressModel address, string title = null) : PdfComponent
{
    private readonly AddressModel _address = address;
    private readonly StaffModel _staff = staff;
   private readonly string _title = title;
   public override void Compose(IContainer container) => container.Row(row =>
   {
      // AutoItem sizes the panel to its content, while MinWidth keeps a short name from shrinking
      // it below 200.
      row.AutoItem()
          .Background(BackgroundColor)
          .BorderColor(BorderColor)
          .Border(1)
          .Padding(10)
          .Height(70).MinWidth(200)
          .Column(column =>
          {
             column.Item().AlignCenter()
                .Text(text => text.Span(_staff?.Account?.FullName));
             // An explicit title wins; otherwise the staff member's job position name is shown.
             column.Item().AlignCenter()
             .Text(_title.IsEmpty() ? _staff?.JobPosition?.Name : _title)
             .FontColor(Colors.Grey.Darken2)
             .Medium();

             // A null address and an empty city both take this branch, so _address.City is read
             // only in the else branch, where it has text.
             if ((_address?.City).IsEmpty())
             {
                column.Item().AlignCenter()
                  .Text(text => text.Span($"{DateTimeOffset.Now.ToShortDate()}")
                     .FontColor(Colors.Grey.Darken2)
                     .FontSize(8));
             }
             else
             {
                // The city is passed through Sentencize and joined to the date by the
                // R.Compose__the_ resource string.
                column.Item().AlignCenter()
                  .Text(text => text.Span($"{_address.City.Sentencize()}{R.Compose__the_}{DateTimeOffset.Now.ToShortDate()}")
                     .FontColor(Colors.Grey.Darken2)
                     .FontSize(8));
             }
          });
   });
}
