/*
 * Recurrence rule model whose StartAt and EndsAt hide the inherited DateTime values with
 * time-of-day values.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using System;

namespace galneTra.Platform.ViewModels.Scheduling.RRules
{
    public record RRuleModel : RRuleCreateForm
    {
        public TimeOnly? StartAt { get; set; }
        public TimeOnly? EndsAt { get; set; }
    }
}
