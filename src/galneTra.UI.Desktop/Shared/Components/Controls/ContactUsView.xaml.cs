/*
 * Contact panel that shows a title and subtitle, using localized defaults for either one passed as
 * null, and binds its XAML to itself. Clicking the address opens a mailto link. The copy action
 * puts the address on the clipboard and shows a toast.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.ViewModels.Resources;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public partial class ContactUsView : UserControl
{
	private const string _email = "contact@school-mail.example";

	public string Title { get; }
	public string SubTitle { get; }

	public ContactUsView(string title, string subTitle)
	{
		Title    = title    ?? R.Contact_us;
		SubTitle = subTitle ?? R.We_d_love_to_hear_from_you__Reach_out_with_questions__feedback__or_just_to_say_hi_;

		InitializeComponent();
		WpfLogger.TrackPageView(this);
		DataContext = this;
	}

	private void Email_OnClick(object sender, MouseButtonEventArgs e)
	{
		e.Handled = true;

		// Both values are percent-escaped so spaces and symbols survive in the mailto query. The
		// title becomes the subject and the subtitle the body.
		var subject = Uri.EscapeDataString(Title);
		var body    = Uri.EscapeDataString(SubTitle);

		App.OpenUrl(new($"mailto:{_email}?subject={subject}&body={body}"));
	}

	private void CopyEmail_OnClick(object sender, RoutedEventArgs e)
	{
		Clipboard.SetText(_email);
		App.ShowToast(R.Copied_to_clipboard);
	}
}
