/*
 * Shows a form heading with a title, a subtitle that falls back to the description, a close-button
 * flag and a tooltip bound one-way to Description. The two change callbacks keep SubTitle filled
 * from Description whenever SubTitle would otherwise be empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Components.Controls.Inputs;

public partial class FormTitle : UserControl, IComponentConnector
{
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(FormTitle));

    public static readonly DependencyProperty SubTitleProperty =
        DependencyProperty.Register(nameof(SubTitle), typeof(string), typeof(FormTitle), new PropertyMetadata((d, e) =>
        {
            // A null SubTitle fails the string pattern and is kept, but an empty one is replaced.
            // For example, with Description "Grades", setting SubTitle to "" yields "Grades", and
            // that assignment runs this callback once more.
            if (e.NewValue is string value && value.IsEmpty() && ((FormTitle)d).Description.NotEmpty())
            {
                ((FormTitle)d).SubTitle = ((FormTitle)d).Description;
            }
        }));

    public static readonly DependencyProperty DescriptionProperty =
        DependencyProperty.Register(nameof(Description), typeof(string), typeof(FormTitle), new PropertyMetadata((d, e) =>
        {
            // Description only fills an empty SubTitle, so after Description "A" then "B" the
            // SubTitle stays "A".
            if (((FormTitle)d).SubTitle.IsEmpty() && e.NewValue is string value && !value.IsEmpty())
            {
                ((FormTitle)d).SubTitle = value;
            }
        }));

    public static readonly DependencyProperty HideCloseButtonProperty =
        DependencyProperty.Register(nameof(HideCloseButton), typeof(bool), typeof(FormTitle), new PropertyMetadata(false));

    public FormTitle()
    {
        InitializeComponent();
        _layout_root.DataContext = this;

        // The tooltip is bound on the control itself with an explicit Source, so it does not
        // depend on any DataContext.
        SetBinding(ToolTipProperty, new Binding
        {
            Source = this,
            Path = new PropertyPath(nameof(Description)),
            Mode = BindingMode.OneWay
        });
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string SubTitle
    {
        get => (string)GetValue(SubTitleProperty);
        set => SetValue(SubTitleProperty, value);
    }

    public string Description
    {
        get => (string)GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }

    public bool HideCloseButton
    {
        get => (bool)GetValue(HideCloseButtonProperty);
        set => SetValue(HideCloseButtonProperty, value);
    }
}
