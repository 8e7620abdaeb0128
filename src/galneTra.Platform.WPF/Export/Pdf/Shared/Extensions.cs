/*
 * Three FontFamilyFallback overloads attach the same fallback font family to a text style, to a
 * single text span, or, through DefaultTextStyle, to all text inside a container.
 */
using QuestPDF.Drawing;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public static class Extensions
{
    private const string _fontFamily = "Roboto";
    
    public static TextStyle FontFamilyFallback(this TextStyle element)
    {
        return element.Fallback(x => x.FontFamily(_fontFamily));
    }

    public static TextSpanDescriptor FontFamilyFallback(this TextSpanDescriptor element)
    {
        return element.Fallback(x => x.FontFamily(_fontFamily));
    }
    
    public static IContainer FontFamilyFallback(this IContainer element)
    {
        return element.DefaultTextStyle(v => v.Fallback(x => x.FontFamily(_fontFamily)));
    }
} 
