/*
 * Puts a right-aligned button bound to the Save command and turns the command's routed can-execute
 * and executed checks into plain events. The form that holds the footer decides through these
 * events whether saving is allowed and what saving does.
 */
using System.Windows;
using System.Windows.Input;

using galneTra.Platform.Geo.Standard;

namespace galneTra.UI.Desktop.Components.Inputs;

public partial class FormFooter
{
    public event EventHandler<CanExecuteRoutedEventArgs>? OnCanExecute;

    public event EventHandler<ExecutedRoutedEventArgs>? OnExecuted;

    public static readonly DependencyProperty ExecuteTextProperty =
        DependencyProperty.Register(nameof(ExecuteText), typeof(string), typeof(FormFooter), new PropertyMetadata(Lang.SAVE));

    public string ExecuteText
    {
        get => (string)GetValue(ExecuteTextProperty);
        set => SetValue(ExecuteTextProperty, value);
    }

    public FormFooter()
    {
        InitializeComponent();
        // Only the inner grid gets this data context, so ExecuteText resolves here while the
        // footer's own DataContext stays whatever its parent set.
        _layout_root.DataContext = this;
    }

    private void CanExecute(object sender, CanExecuteRoutedEventArgs e) => OnCanExecute?.Invoke(sender, e);

    private void Executed(object sender, ExecutedRoutedEventArgs e) => OnExecuted?.Invoke(sender, e);
}
