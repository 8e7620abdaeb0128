// Stand-in for package ReactiveUI.WPF: a UserControl that is the IViewFor of its ViewModel dependency property.
using System.Windows;
using System.Windows.Controls;

namespace ReactiveUI;

public class ReactiveUserControl<TViewModel> : UserControl, IViewFor<TViewModel>
    where TViewModel : class
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(TViewModel), typeof(ReactiveUserControl<TViewModel>));

    public TViewModel ViewModel { get => (TViewModel)GetValue(ViewModelProperty); set => SetValue(ViewModelProperty, value); }

    object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (TViewModel)value; }
}
