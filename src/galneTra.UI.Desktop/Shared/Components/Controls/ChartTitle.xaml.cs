/*
 * Chart header control with bindable Title and Subtitle dependency properties, both defaulting to
 * null. The constructor makes the control the root element's data context so the XAML binds to
 * these properties. A left-button double click raises OnDoubleClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public partial class ChartTitle : UserControl
{
	public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
		nameof(Title), typeof(string), typeof(ChartTitle), new PropertyMetadata(null));

	public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register(
		nameof(Subtitle), typeof(string), typeof(ChartTitle), new PropertyMetadata(null));

	public string Title
	{
		get => (string)GetValue(TitleProperty);
		set => SetValue(TitleProperty, value);
	}

	public string Subtitle
	{
		get => (string)GetValue(SubtitleProperty);
		set => SetValue(SubtitleProperty, value);
	}

	public event Action? OnDoubleClick;

	public ChartTitle()
	{
		InitializeComponent();
		_layout_root.DataContext = this;
	}

	private void OnMouseDown(object sender, MouseButtonEventArgs e)
	{
		if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
		{
			// Marking the event handled keeps this double click from also reaching handlers on
			// parent elements.
			e.Handled = true;
			OnDoubleClick?.Invoke();
		}
	}
}
