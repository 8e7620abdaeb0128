/*
 * Renders a school letterhead as one column of text lines. The name comes first, larger and
 * semi-bold, followed by the academy, the street, a location line with the country, the email and
 * the phone, all read from the SchoolModel given to the constructor.
 */
using galneTra.Platform.ViewModels.Schools;

using QuestPDF.Fluent;
using QuestPDF.Infrastructure;



namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public class SchoolComponent : PdfComponent
{
    #region Attributes
    private readonly SchoolModel _school;
    #endregion
    
    #region Constructors
    public SchoolComponent(SchoolModel school)
    {
        _school = school;
    }
    #endregion

    #region Override Methods
    public override void Compose(IContainer container)
    {
        container.Column(column =>
        {
            column.Item().Text( _school?.Name).SemiBold().FontSize(18);
            column.Item().Text( text =>
            {
                text.Span( _school?.Academy);
            });
            column.Item().Text( text =>
            {
                text.Span( _school?.Address?.Street);
            });
            // The location line uses City and falls back to State only when City is null. A null
            // Country leaves the line ending in a comma and a space.
            column.Item().Text( $"{_school?.Address?.City ?? _school?.Address?.State}, {_school?.Address?.Country}");
            column.Item().Text( text =>
            {
                text.Span( _school?.Address?.Email);
            });
            column.Item().Text( text =>
            {
                text.Span( _school?.Address?.Phone);
            });
        });
    }
    #endregion
}
