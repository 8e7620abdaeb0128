/*
 * Chooses the template for an admission requirement from its DemandType: NoTeaching gets
 * ConditionTemplate, Mark gets MarkTemplate, and every other type falls back to DocumentTemplate.
 */
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.ViewModels.Admissions;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Extensions.TemplateSelectors
{
    public class AdmissionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ConditionTemplate { get; set; }

        public DataTemplate MarkTemplate { get; set; }

        public DataTemplate DocumentTemplate { get; set; }

        public override DataTemplate SelectTemplate(object entry, DependencyObject container)
        {
            // An entry that is not an AdmissionReqModel yields a null type, so it also gets
            // DocumentTemplate.
            var demandType = (entry as AdmissionReqModel)?.DemandType;
            if (demandType != null)
                switch (demandType)
                {
                    case DemandType.NoTeaching:
                        return ConditionTemplate;
                    case DemandType.Mark:
                        return MarkTemplate;
                }
            return DocumentTemplate;
        }
    }
}
