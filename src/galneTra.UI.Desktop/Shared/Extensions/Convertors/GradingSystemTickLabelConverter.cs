/*
 * Labels a slider tick for a grading system, taking the tick value and the grading system model
 * from a two-value multi-binding.
 */
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Branches.GradingSystems.Forms;
using galneTra.Platform.Standard.Models.Shared;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class GradingSystemTickLabelConverter : MarkupExtension, IMultiValueConverter
{
    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    public object? Convert(object?[] values, Type targetType, object? parameter, CultureInfo culture)
    {
        if (values == null || values.Length != 2)
            return null;

        // A tick that is not a double is read as 0.
        var tick = values[0] is double t ? t : 0d;
        if (values[1] is not GradingSystemModel gradingSystemModel)
            return null;

        // A numeric representation shows the tick number itself. Otherwise the label comes from
        // the grading values.
        if (((GradingSystemCreateForm)gradingSystemModel).Representation == galneTra.Academics.ViewModels.Studies.GradeRepresentation.Numeric)
            return tick.ToString();

        // The tick is looked up by exact value: with an entry mapping 3.0 to "B", tick 3.0 yields
        // "B", and an unmatched tick yields null.
        if (gradingSystemModel.Values.TryGetValue(tick, out KeyValue<string, double> v))
            return v.Key;
        return null;
    }

    public object?[]? ConvertBack(object? value, Type?[] targetTypes, object? parameter, CultureInfo? culture)
        => throw new NotImplementedException();
}
