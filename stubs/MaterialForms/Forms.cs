// Stand-in for package MaterialForms: a dialog (title, message, form) whose form is a list of field schemas; each
// schema holds its value, checks it and makes its own input control.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;
using MaterialForms.Controls;

namespace MaterialForms;

public class MaterialDialog
{
    public string Title { get; set; }
    public string Message { get; set; }
    public MaterialForm Form { get; set; }

    /// <summary>Shows the dialog in the DialogHost of that identifier; true when closed by the positive action.</summary>
    public async Task<bool> Show(object dialogIdentifier, string positiveAction, string negativeAction = null)
        => Equals(await DialogHost.Show(new MaterialDialogView(this, positiveAction, negativeAction), dialogIdentifier), true);
}

public class MaterialForm : Collection<SchemaBase>
{
    public List<object> GetValuesList() => this.Select(schema => schema.GetValue()).ToList();
}

public abstract class SchemaBase
{
    public string Key { get; set; }
    public string Name { get; set; }
    public PackIconKind? IconKind { get; set; }
    public Visibility IconVisibility { get; set; } = Visibility.Visible;

    public abstract object GetValue();

    /// <summary>The message of what is wrong with the value, or null.</summary>
    public virtual string Error => null;

    /// <summary>The input control; onChanged runs after each edit.</summary>
    public abstract FrameworkElement CreateView(Action onChanged);

    protected FrameworkElement Row(Control input, TextBlock error)
    {
        HintAssist.SetHint(input, Name);
        var row = new DockPanel { Margin = new Thickness(0, 8, 0, 0) };
        if (IconKind is { } kind)
        {
            var icon = new PackIcon { Kind = kind, Visibility = IconVisibility, Margin = new Thickness(0, 0, 8, 0) };
            DockPanel.SetDock(icon, Dock.Left);
            row.Children.Add(icon);
        }
        var field = new StackPanel();
        if (Name is not null)
            field.Children.Add(new TextBlock { Text = Name, Opacity = 0.7 });
        field.Children.Add(input);
        field.Children.Add(error);
        row.Children.Add(field);
        return row;
    }
}

public class StringSchema : SchemaBase
{
    public string Value { get; set; }
    public bool IsMultiLine { get; set; }
    public Func<string, string> Validation { get; set; }

    public override object GetValue() => Value;
    public override string Error => Validation?.Invoke(Value);

    public override FrameworkElement CreateView(Action onChanged)
    {
        var box = new TextBox { Text = Value, AcceptsReturn = IsMultiLine, MinLines = IsMultiLine ? 3 : 1 };
        box.TextWrapping = IsMultiLine ? TextWrapping.Wrap : TextWrapping.NoWrap;
        var error = new TextBlock { Foreground = Brushes.Crimson };
        box.TextChanged += (_, _) =>
        {
            Value = box.Text;
            error.Text = Error;
            onChanged();
        };
        return Row(box, error);
    }
}

public class SelectionSchema : SchemaBase
{
    public object Value { get; set; }
    public bool IsEditable { get; set; }
    public ObservableCollection<object> Items { get; set; } = [];

    public override object GetValue() => Value;

    public override FrameworkElement CreateView(Action onChanged)
    {
        var box = new ComboBox { ItemsSource = Items, IsEditable = IsEditable, SelectedItem = Value };
        box.SelectionChanged += (_, _) =>
        {
            Value = box.SelectedItem;
            onChanged();
        };
        return Row(box, new TextBlock());
    }
}
