/*
 * Pairs a button label with its target URL for the shared email button view.
 */
namespace galneTra.Data.Templates.Views.Shared;

public class EmailButtonViewModel
{
    public EmailButtonViewModel(string text, string url)
    {
        Text = text;
        Url = url;
    }

    public string Text { get; set; }
    public string Url { get; set; }
}
