/*
 * Base class for the report's QuestPDF components. It holds the shared colours, the text styles
 * and a cell-styling helper, and each subclass draws itself in Compose. The style objects are
 * built per instance from TextStyle.Default and are applied by subclasses rather than read here.
 */
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Shared.Components;

public abstract class PdfComponent : IComponent
{
   protected PdfComponent() { }

   private protected const string _fontFamily = "Roboto";

   private protected readonly string BorderColor = Colors.Grey.Lighten2;
   private protected readonly TextStyle HeadlineStyle = TextStyle.Default
            .FontColor(Colors.Blue.Medium)
            .FontSize(14)
            .FontFamilyFallback();
   private protected readonly TextStyle NormalStyle = TextStyle.Default
            .FontColor("#000000")
            .LineHeight(1.25f)
            .FontSize(10)
            .FontFamilyFallback();
   private protected readonly TextStyle TableHeaderStyle = TextStyle.Default
            .SemiBold()
            .FontColor(Colors.Blue.Medium)
            .FontSize(10)
            .FontFamilyFallback();
   private protected readonly TextStyle TitleStyle = TextStyle.Default
            .Bold()
            .FontColor(Colors.Black)
            .FontSize(20)
            .FontFamilyFallback();
   /// <summary>
   /// These two fields are not readonly, so a subclass may change the background or foreground
   /// colour before Compose reads them; SigningComponent reads the background and the intro
   /// components read the foreground.
   /// </summary>
   private protected string BackgroundColor = Colors.Transparent;
   private protected string ColorForeground = Colors.Black;

   /// <summary>
   /// Table-cell wrapper: a 1-point grey border, 5 points of padding, vertical centring and the
   /// shared font; the caller chains the cell content after it.
   /// </summary>
   private protected IContainer CellStyle(IContainer element) => element
            .Border(1).BorderColor(BorderColor)
            .Padding(5)
            .AlignMiddle()
            .FontFamilyFallback();

   public abstract void Compose(IContainer container);
}
