/*
 * Renders a centred title block of up to three stacked lines: an upper-cased title with a light
 * bottom border, a smaller grey subtitle, and a smallest grey footer line. Each line is drawn only
 * when NotEmpty holds for its own text.
 */
namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public class TitleComponent(string title, string? subTitle = null, string? footer = null)
    : PdfComponent
{
    readonly string? _footer = footer;
    readonly string? _subTitle = subTitle;
    readonly string _title = title;

    public override void Compose(IContainer container)
    {
        // The whole column is hidden when all three texts are empty, so an absent title leaves no
        // stray padding or border behind.
        container.ShowIf(_title.NotEmpty() || _subTitle.NotEmpty() || _footer.NotEmpty())
            .Column(column =>
            {
                column.Item()
                    .ShowIf(_title.NotEmpty())
                    .AlignCenter()
                    .BorderBottom(1)
                    .BorderColor("#eeeeee")
                    .Padding(5)
                    .Text(_title.ToUpper())
                    .SemiBold()
                    .FontSize(14)
                    .FontColor(ColorForeground);

                column.Item()
                    .ShowIf(_subTitle.NotEmpty())
                    .AlignCenter()
                    .BorderColor(BorderColor)
                    .Padding(5)
                    .Text(_subTitle)
                    .FontSize(10)
                    .Medium()
                    .FontColor("#bdbdbd");

                column.Item().ShowIf(_footer.NotEmpty()).AlignCenter().Text(_footer!)
                    .FontSize(8)
                    .FontColor("#bdbdbd")
                    ;
            });
    }
}
