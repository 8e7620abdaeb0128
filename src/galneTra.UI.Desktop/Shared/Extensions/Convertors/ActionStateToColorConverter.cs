/*
 * Maps a bound ActionState to a brush: Pending is dark orange, Succeeded is dark green, and any
 * other state is dark red. A value that is not an ActionState, including null, gives dark gray.
 * ProvideValue returns the instance itself, so XAML can use it inline as a markup extension.
 */
using galneTra.Platform.Standard.Models.Processing;
using System.Globalization;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class ActionStateToColorConverter : MarkupExtension, IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is ActionState state)
            return state switch
            {
                ActionState.Pending => new SolidColorBrush(Colors.DarkOrange),
                ActionState.Succeeded => new SolidColorBrush(Colors.DarkGreen),
                _ => new SolidColorBrush(Colors.DarkRed),
            };
        return new SolidColorBrush(Colors.DarkGray);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The mapping is one-way because a brush cannot be turned back into a state.
        throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
