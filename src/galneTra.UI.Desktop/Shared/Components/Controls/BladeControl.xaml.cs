/*
 * User control that turns its left, right and refresh actions into parameterless events; Refresh
 * raises OnRefreshClick, so code that refreshes it through IRefresh reaches the same subscribers
 * as the refresh action.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using System;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public partial class BladeControl : UserControl, IRefresh
{
	public event Action?
		OnLeftClick,
		OnRightClick,
		OnRefreshClick;

	public BladeControl() => InitializeComponent();

	private void Left_OnClick() => OnLeftClick?.Invoke();

	private void Right_OnClick() => OnRightClick?.Invoke();

	public virtual void Refresh() => OnRefreshClick?.Invoke();
}
