/*
 * Settings page control that reacts only to the first time it becomes visible: a flag is set then,
 * and every later visibility change returns early.
 */
using System.Windows;
using System.Windows.Controls;
using static galneTra.Academics.WPF.Extensions;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Communication.FeedBacks;
using Microsoft.Win32;

using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Platform.Settings;

public partial class DocumentsSetting : UserControl, galneTra.Platform.Standard.Models.Definition.Shared.IRefresh
{
	private bool _isLoaded;

	public DocumentsSetting()
	{
		InitializeComponent();

		IsVisibleChanged += (_, args) =>
		{
			// Hiding the control, or showing it again after the first load, does nothing.
			if(_isLoaded || args.NewValue is false)
			{
				return;
			}
		
			_isLoaded = true;

			Dispatcher.InvokeAsync(()=>
			{

			});
		};
	}

	public void Refresh()
	{
	}
}
