/*
 * Extension helpers that set the single "Roboto" font family on a QuestPDF text style, a text
 * span, or the default text style of a container, so every component uses one typeface.
 */
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Shared.Components;

public static class Extensions
{
    private const string _fontFamily = "Roboto";
    public static TextStyle FontFamilyFallback(this TextStyle element) => element.FontFamily([_fontFamily]);
    public static TextSpanDescriptor FontFamilyFallback(this TextSpanDescriptor element) => element.FontFamily([_fontFamily]);
    public static IContainer FontFamilyFallback(this IContainer element) => element.DefaultTextStyle(v => v.FontFamily([_fontFamily]));
}
