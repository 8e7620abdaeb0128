/*
 * Shows a file size held as a nullable byte count. FileSizeView stores the count in Value, and the
 * converter below turns such a count into readable text with Humanizer.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using galneTra.Platform.Geo.Standard;
using Humanizer;

namespace galneTra.UI.Desktop.Components
{
  /// <summary>
  /// Interaction logic for FileSizeView.xaml
  /// </summary>
  public partial class FileSizeView : UserControl
  {
    public FileSizeView()
    {
      InitializeComponent();
      _view.DataContext = this;
    }

    public long? Value
    {
      get => (long?) GetValue(ValueProperty);
      set => SetValue(ValueProperty, value);
    }

    public static readonly DependencyProperty ValueProperty =
      DependencyProperty.Register("Value", typeof(long?), typeof(FileSizeView), new PropertyMetadata(null));
  }

  public class FileSizeToStringConvertor : MarkupExtension, IValueConverter
  {

    /// <summary>
    /// Only a boxed long is converted, and null or any other type gives an empty string. For
    /// example, 1536 becomes a ByteSize of 1.5 kilobytes, humanized in Lang.Culture as about "1.5
    /// KB".
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
      value == null ? string.Empty
        : (value is long l ? l.Bytes().Humanize(Lang.Culture) : string.Empty);

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Returning itself lets XAML use the converter inline as a markup extension without a resource
    /// entry.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider) => this;
  }
}
