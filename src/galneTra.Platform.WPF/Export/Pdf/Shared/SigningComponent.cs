/*
 * Draws a bordered signature box for a staff member, with the full name, a role line and a date
 * line stacked and centred. The role line shows the given title, or the staff's job position name
 * when the title is empty. The date is always the current time when the box is composed.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Shared.Addresses;

using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

using static galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public class SigningComponent : PdfComponent
{
    #region Attributes
    private readonly AddressModel _address;
    private readonly StaffModel _staff;
    private readonly string _title;
    #endregion
    
    #region Constructors
    public SigningComponent(StaffModel staff, AddressModel address, string title = default)
    {
        _staff = staff;
        _address = address;
        _title = title;
    }
    #endregion
    
    #region Override Methods
    public override void Compose(IContainer container)
    {
        container.Row(row =>
        {
            // AutoItem sizes the box to its content, at least 200 wide and fixed at 100 high, with
            // 10 units of padding inside the border.
            row.AutoItem().Background(BackgroundColor).BorderColor(BorderColor).Border(1).Padding(10).Height(100).MinWidth(200).Column(column =>
            {
                column.Item().AlignCenter().Text( text => { text.Span( _staff?.Account?.FullName); });
                column.Item().AlignCenter().Text( _title.IsEmpty() ? _staff?.JobPosition?.Name: _title).FontColor("#616161").Medium();

                // With no city, only the short date is shown, and the return skips the line that
                // joins the sentencized city, Compose__the_ and the date.
                if (_address.City.IsEmpty())
                {
                    column.Item().AlignCenter().Text( text => { text.Span( DateTimeOffset.Now.ToShortDate()).FontSize(8).FontColor("#616161"); });
                    return;
                }
                column.Item().AlignCenter().Text( text => { text.Span( $"{_address.City.Sentencize()}{Compose__the_}{DateTimeOffset.Now.ToShortDate()}").FontSize(8).FontColor("#616161"); });
            });
        });
    }
    #endregion
}
