// Stand-in for the MailBodyPack package: builds HTML e-mail bodies from fluent blocks (titles, paragraphs,
// strong and plain text, line breaks, images, buttons); all text and addresses are HTML-encoded.
using System.Text;
using static System.Net.WebUtility;

namespace MailBodyPack;

public static class MailBody
{
    /// <summary>Starts a whole message body.</summary>
    public static MailBlockFluent CreateBody() => new();

    /// <summary>Starts a block that can stand alone or be nested in a paragraph.</summary>
    public static MailBlockFluent CreateBlock() => new();
}

public class MailBlockFluent
{
    readonly StringBuilder _html = new();

    MailBlockFluent Add(string html) { _html.Append(html); return this; }

    public MailBlockFluent Title(string text) => Add($"<h1 style=\"font-size:22px;margin:0 0 16px\">{HtmlEncode(text)}</h1>");

    public MailBlockFluent Paragraph(string text) => Add($"<p style=\"margin:0 0 12px\">{HtmlEncode(text)}</p>");

    public MailBlockFluent Paragraph(MailBlockFluent block) => Add($"<div style=\"margin:0 0 12px\">{block._html}</div>");

    public MailBlockFluent StrongText(string text) => Add($"<strong>{HtmlEncode(text)}</strong>");

    public MailBlockFluent Text(string text) => Add(HtmlEncode(text));

    public MailBlockFluent LineBreak() => Add("<br/>");

    public MailBlockFluent Image(string src, string alt) =>
        Add($"<p style=\"margin:0 0 12px\"><img src=\"{HtmlEncode(src)}\" alt=\"{HtmlEncode(alt)}\" style=\"max-width:100%;max-height:64px\"/></p>");

    public MailBlockFluent Button(string url, string text) =>
        Add($"<p style=\"margin:0 0 12px\"><a href=\"{HtmlEncode(url)}\" style=\"display:inline-block;padding:10px 20px;background:#1a73e8;color:#fff;border-radius:4px;text-decoration:none\">{HtmlEncode(text)}</a></p>");

    /// <summary>The whole HTML document holding this block.</summary>
    public string GenerateHtml() =>
        "<!DOCTYPE html><html><head><meta charset=\"utf-8\"/><meta name=\"viewport\" content=\"width=device-width\"/></head>" +
        $"<body style=\"margin:0;padding:24px;font-family:Arial,sans-serif;font-size:15px;color:#222\"><div style=\"max-width:600px;margin:0 auto\">{_html}</div></body></html>";
}
