/*
 * Provides a form footer with execute and cancel labels, a busy flag and a UX state, and passes
 * command checks and executions on to its host through two events. The ExecuteText callback
 * derives IsBusy from the label, and the UxState callback enables or disables the execute button
 * directly. Its root element takes the control as DataContext, so the markup binds to these
 * properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.UI.Desktop.Shared.Components.Controls.Inputs;

public partial class FormFooter : UserControl, IComponentConnector
{
    public static readonly DependencyProperty ExecuteTextProperty =
        DependencyProperty.Register(nameof(ExecuteText), typeof(string), typeof(FormFooter), new PropertyMetadata(R.SAVE, (o, args) =>
        {
            var instance = (FormFooter)o;
            // IsBusy follows the label: it turns true only when the new text equals R.Saving___
            // exactly, and false for any other text or null. The R.SAVE default does not run this
            // callback, so IsBusy starts from its own false default.
            if (args.NewValue is string text && text == R.Saving___)
            {
                instance.IsBusy = true;
            }
            else
            {
                instance.IsBusy = false;
            }
        }));

    public static readonly DependencyProperty CancelTextProperty =
        DependencyProperty.Register(nameof(CancelText), typeof(string), typeof(FormFooter), new PropertyMetadata(R.CANCEL));

    public static readonly DependencyProperty IsBusyProperty =
        DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(FormFooter), new PropertyMetadata(false));

    public static readonly DependencyProperty UxStateProperty =
        DependencyProperty.Register(nameof(UxState), typeof(UxState), typeof(FormFooter), new FrameworkPropertyMetadata(UxState.Idle, FrameworkPropertyMetadataOptions.AffectsRender, (o, args) =>
        {
            var instance = (FormFooter)o;
            if (args.NewValue is UxState uxState)
            {
                // Only Idle enables the execute button. The Idle default does not run this
                // callback, so the button's enabled state at start is not set here.
                instance._execute_button.IsEnabled = uxState == UxState.Idle;
            }
        }));

    public FormFooter()
    {
        InitializeComponent();
        _layout_root.DataContext = this;
    }

    public string ExecuteText
    {
        get => (string)GetValue(ExecuteTextProperty);
        set => SetValue(ExecuteTextProperty, value);
    }

    public string CancelText
    {
        get => (string)GetValue(CancelTextProperty);
        set => SetValue(CancelTextProperty, value);
    }

    public bool IsBusy
    {
        get => (bool)GetValue(IsBusyProperty);
        set => SetValue(IsBusyProperty, value);
    }

    public UxState UxState
    {
        get => (UxState)GetValue(UxStateProperty);
        set => SetValue(UxStateProperty, value);
    }

    public event EventHandler<CanExecuteRoutedEventArgs>? OnCanExecute;

    /// <summary>
    /// Passes the check on to subscribers with the original sender; with no subscriber, e is left
    /// untouched.
    /// </summary>
    private void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        OnCanExecute?.Invoke(sender, e);
    }

    public event EventHandler<ExecutedRoutedEventArgs>? OnExecuted;

    private void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        OnExecuted?.Invoke(sender, e);
    }
}
