/*
 * A base user control that implements IRefresh with an empty virtual Refresh for subclasses to
 * override, and passes a parameterless action callback on to its internal OnAction subscribers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.UI.Desktop.Components
{
  /// <summary>
  /// Interaction logic for BladeControl.xaml
  /// </summary>
  public partial class BladeControl : UserControl, IRefresh
  {
    public BladeControl()
    {
      InitializeComponent();
    }
    internal event Action OnAction;


    public virtual void Refresh()
    {

    }

    private void _state_OnOnAction()
    {
      OnAction?.Invoke();
    }
  }
}
