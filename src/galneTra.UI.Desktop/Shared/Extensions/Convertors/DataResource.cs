/*
 * Holds any bindable object in a Freezable, so it can sit in resources and be bound like any other
 * dependency property.
 */
using System.Windows;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class DataResource : Freezable
{
    public static readonly DependencyProperty BindingTargetProperty =
        DependencyProperty.Register(
            "BindingTarget",
            typeof(object),
            typeof(DataResource),
            new UIPropertyMetadata(null));

    public object BindingTarget
    {
        get => GetValue(BindingTargetProperty);
        set => SetValue(BindingTargetProperty, value);
    }

    /// <summary>
    /// Uses the runtime type, so a derived resource clones into its own type rather than into
    /// DataResource.
    /// </summary>
    protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(this.GetType());

    protected sealed override void CloneCore(Freezable sourceFreezable) => base.CloneCore(sourceFreezable);
}
