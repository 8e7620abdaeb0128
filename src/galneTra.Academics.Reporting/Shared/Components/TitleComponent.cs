/*
 * Draws up to three centred lines (a title, subtitle and footer), each shown only when its text is
 * not empty. The whole column is hidden when all three are empty.
 */
using galneTra.Platform.Standard.Extensions;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Shared.Components;

public class TitleComponent : PdfComponent
{
    private readonly string? _footer;
    private readonly string? _subTitle;
    private readonly string? _title;

    public TitleComponent(string? title, string? subTitle = null, string? footer = null)
    {
        _title = title;
        _subTitle = subTitle;
        _footer = footer;
    }


    public override void Compose(IContainer container)
    {
        container
            .ShowIf(_title.NotEmpty() || _subTitle.NotEmpty() || _footer.NotEmpty())
            .Column(column =>
            {
                // The title is upper-cased with the current culture and underlined, at 14 points;
                // a null title is passed to Text as an empty string.
                column
                    .Item()
                    .ShowIf(_title.NotEmpty())
                    .AlignCenter()
                    .BorderBottom(1)
                    .BorderColor(Colors.Grey.Lighten3)
                    .Padding(5)
                    .Text(_title?.ToUpper() ?? string.Empty)
                    .SemiBold()
                    .FontColor(ColorForeground)
                    .FontSize(14);

                // The subtitle is drawn at 10 points and the footer below it at 8, both in light
                // grey, so the title stays the most prominent line.
                column
                    .Item()
                    .ShowIf(_subTitle.NotEmpty())
                    .AlignCenter()
                    .BorderColor(BorderColor)
                    .Padding(5)
                    .Text(_subTitle)
                    .FontSize(10)
                    .Medium()
                    .FontColor(Colors.Grey.Lighten1);

                column
                    .Item()
                    .ShowIf(_footer.NotEmpty())
                    .AlignCenter()
                    .Text(_footer)
                    .FontSize(8)
                    .FontColor(Colors.Grey.Lighten1);
            });
    }
}
