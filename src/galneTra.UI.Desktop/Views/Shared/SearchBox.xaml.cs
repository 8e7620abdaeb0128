/*
 * Wraps a text box and a Search button and re-raises their input as OnSearch and TextChanged
 * events, passing the current text string as the sender rather than the control; both button and
 * typing paths skip raising when the text is empty.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Shared;

public partial class SearchBox : IRefresh
{
    public SearchBox()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);
    }
    
    public string SearchText
    {
        get => _search_box.Text;
        set => _search_box.Text = value;
    }
    
    public event EventHandler? OnSearch;
    
    public event EventHandler? TextChanged;

    private void _On_Search(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this, nameof(_On_Search));

        // The click is tracked before this check, so an empty search still records telemetry.
        if (SearchText.IsEmpty())
            return;
            
        OnSearch?.Invoke(SearchText, EventArgs.Empty);
    }
    
    private void _OnTextChanged(object sender, TextChangedEventArgs e)
    {
        if (SearchText.IsEmpty())
            return;
            
        TextChanged?.Invoke(SearchText, EventArgs.Empty);
    }
    
    public void Refresh()
    {
        // Unlike the button path, this raises OnSearch without the empty check or click tracking.
        OnSearch?.Invoke(SearchText, EventArgs.Empty);
    }
}
