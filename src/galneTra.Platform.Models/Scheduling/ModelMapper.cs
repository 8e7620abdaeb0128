/*
 * Registers, through the base ModelMap, the pairing of the RRule and DateSpan entities with their
 * view model, create form and update form types whenever a mapper is constructed.
 */
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.ViewModels.Scheduling.DateSpans;
using galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms;
using galneTra.Platform.ViewModels.Scheduling.RRules;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Scheduling;


public class ModelMapper : ModelMap
{
    public ModelMapper()
    {
        Map<RRule, RRuleModel, RRuleCreateForm, RRuleUpdateForm>();
         Map<DateSpan, DateSpanModel, DateSpanCreateForm, DateSpanUpdateForm>();
    }
}
