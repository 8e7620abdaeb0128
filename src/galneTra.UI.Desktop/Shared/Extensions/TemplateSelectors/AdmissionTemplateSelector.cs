/*
 * Picks the template for an admission requirement by its demand type: Condition and Mark each get
 * their own template, and every other case falls back to DocumentTemplate.
 */
using galneTra.Academics.ViewModels.Admissions;
using System.Windows;
using System.Windows.Controls;

using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Admissions;
using galneTra.Academics.ViewModels.Admissions.Enums;

namespace galneTra.UI.Desktop.Shared.Extensions.TemplateSelectors;

public class AdmissionTemplateSelector : DataTemplateSelector
{
    public DataTemplate ConditionTemplate { get; set; }
    public DataTemplate MarkTemplate { get; set; }
    public DataTemplate DocumentTemplate { get; set; }

    public override DataTemplate SelectTemplate(object entry, DependencyObject container)
    {
        var item = entry as AdmissionReqModel;

        // item is null when entry is not an AdmissionReqModel, and the null-conditional access
        // then matches the default branch.
        switch (item?.DemandType)
        {
            case DemandType.Condition:
                return ConditionTemplate;
            case DemandType.Mark:
                return MarkTemplate;
            default:
                return DocumentTemplate;
        }


    }
}
