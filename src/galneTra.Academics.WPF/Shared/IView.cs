using System.Windows;
using galneTra.Platform.Standard.Models.Definition.Shared;
using ReactiveUI;

namespace galneTra.Academics.WPF.Shared;

/// <summary>
/// Used to provide non-generic access to views.
/// </summary>
public interface IView : IRefresh, IViewFor, IActivatableView
{
    object? IViewFor.ViewModel
    {
        get { return ViewModel; } 
        set { throw new System.NotImplementedException(); }
    }
        
    /// <summary>
    /// The non-generic view has no view model to refresh, so this does nothing. The generic IView
    /// overrides it.
    /// </summary>
    void IRefresh.Refresh()
    {
    }
}
    
/// <summary>
/// A strongly typed view backed by a refreshable ViewModel.
/// </summary>
/// <typeparam name="TView">The concrete type of this view. This type argument has to match the current type.</typeparam>
/// <typeparam name="TViewModel">The ViewModel type that backs this view.</typeparam>
public interface IView<TView, TViewModel> : IViewFor<TViewModel>, IView where TView : DependencyObject, IView<TView, TViewModel> where TViewModel : class, IRefresh
{
    /// <summary>
    /// The ViewModel dependency property.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(TViewModel), typeof(TView), new PropertyMetadata(default(TViewModel)));
        
    /// <summary>
    /// Non-generic access returns the strongly typed ViewModel.
    /// </summary>
    object? IViewFor.ViewModel
    {
        get { return ViewModel; } 
        set { throw new System.NotImplementedException(); }
     }

    /// <summary>
    /// Refresh is forwarded to the view model and skipped when none is set.
    /// </summary>
    void IRefresh.Refresh()
    {
        ViewModel?.Refresh();
    }
}
