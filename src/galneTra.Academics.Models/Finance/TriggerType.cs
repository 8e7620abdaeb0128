namespace galneTra.Academics.Models.Finance;

/// <summary>
/// Which text of a <see cref="Pricing"/> to show: its price per interval, or the interval it runs for.
/// </summary>
public enum TriggerType
{
    Subscription,
    LifeSpan
}
