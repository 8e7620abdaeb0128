namespace galneTra.Platform.ViewModels.Scheduling.RRules.Forms
{
    /// <summary>
    /// View model used when a new recurrence rule (RRULE) is created.
    /// </summary>
    public record RRuleCreateForm : RRuleUpdateForm
    {
    }
}
