/*
 * An abstract QuestPDF component base that holds the shared colours, a cell style and text styles.
 * Each subclass implements Compose to lay out its own section into the container it receives, and
 * reads these protected members while doing so.
 */
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

using static galneTra.Platform.WPF.Export.Pdf.Shared.Extensions;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public abstract class PdfComponent : IComponent
{
    #region Style
    private protected string BackgroundColor = "#00000000";
    private protected string BorderColor = "#e0e0e0";
    private protected string ColorForeground = "#000000";
    private protected const string _fontFamily = "Roboto";

    /// <summary>
    /// Gives any container the table-cell look: a border of width 1 in BorderColor, 5 units of
    /// padding, vertical centring, and a default text style that falls back to the shared font.
    /// </summary>
    private protected IContainer CellStyle(IContainer element)
    {
        return element
            .Border(1).BorderColor( BorderColor)
            .Padding(5)
            .AlignMiddle().FontFamilyFallback();
    }

    /// <summary>
    /// Every style below starts from TextStyle.Default and ends with FontFamilyFallback, so text
    /// that uses it can still show glyphs its primary font lacks.
    /// </summary>
    private protected readonly TextStyle HeadlineStyle = TextStyle.Default
        .FontColor( "#2196f3")
        .FontSize( 14)
        .FontFamilyFallback();

    private protected readonly TextStyle NormalStyle = TextStyle.Default
        .FontColor( "#000000")
        .FontSize( 10)
        .LineHeight(1.25f)
        .FontFamilyFallback();

    private protected readonly TextStyle TableHeaderStyle = TextStyle.Default
        .SemiBold()
        .FontSize( 10)
        .FontColor( "#2196f3")
        .FontFamilyFallback();
    
    private protected readonly TextStyle TitleStyle = TextStyle.Default
        .FontColor( "#000000")
        .FontSize( 20)
        .Bold()
        .FontFamilyFallback();
    #endregion
    
    public abstract void Compose(IContainer container);
}
