/*
 * Shows one of several visual states (busy, empty, error) that are chosen through the `UxState`
 * property. The state-changed callback turns each state into the `IsBusy`, `IsEmpty` and `IsError`
 * flags, which the markup binds to. For the empty state it also loads an image that depends on
 * `Illustration`, so `Illustration` must already be set when `UxState` becomes `Empty`: changing
 * `Illustration` later has no callback and does not reload the picture. Two button captions and
 * two events let the host react to the state's left and right buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public partial class ControlState : UserControl
{

	#region FIELDS

	/// <summary>
	/// The default is `Busy`, but a callback runs only on a change, so the flags keep their own
	/// defaults (all false) until `UxState` is first set to a different value.
	/// </summary>
	public static readonly DependencyProperty UxStateProperty = DependencyProperty.Register(nameof(UxState), typeof(UxState), typeof(ControlState), new FrameworkPropertyMetadata(UxState.Busy, FrameworkPropertyMetadataOptions.AffectsRender, PropertyUxStateChanged));

	/// <summary>
	/// `Illustration` is only read when the state switches to `Empty`.
	/// </summary>
	public static readonly DependencyProperty IllustrationProperty = DependencyProperty.Register(nameof(Illustration), typeof(UxIllustration), typeof(ControlState), new PropertyMetadata(UxIllustration.EmptyState));

	public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(ControlState), new PropertyMetadata(false));

	public static readonly DependencyProperty IsEmptyProperty = DependencyProperty.Register(nameof(IsEmpty), typeof(bool), typeof(ControlState), new PropertyMetadata(false));

	public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register(nameof(IsError), typeof(bool), typeof(ControlState), new PropertyMetadata(false));

	/// <summary>
	/// The default title is a localized resource string, shown when the host sets no title.
	/// </summary>
	public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register(nameof(TitleText), typeof(string), typeof(ControlState), new PropertyMetadata(R.ControlState_It_s_a_bit_empty_here___));

	public static readonly DependencyProperty LoadingTextProperty = DependencyProperty.Register(nameof(LoadingText), typeof(string), typeof(ControlState), new PropertyMetadata(R.Loading____));

	public static readonly DependencyProperty DescriptionTextProperty = DependencyProperty.Register(nameof(DescriptionText), typeof(string), typeof(ControlState), new PropertyMetadata(null));

	public static readonly DependencyProperty LeftButtonTextProperty = DependencyProperty.Register(nameof(LeftButtonText), typeof(string), typeof(ControlState), new PropertyMetadata(null));

	public static readonly DependencyProperty RightButtonTextProperty = DependencyProperty.Register(nameof(RightButtonText), typeof(string), typeof(ControlState), new PropertyMetadata(null));


	#endregion

	#region CONSTRUCTORS
	public ControlState()
	{
		InitializeComponent();
		// The DataContext is set on the inner root rather than on the control, so the markup binds
		// to this control's properties while the control itself keeps the DataContext inherited
		// from its parent.
		_layout_root.DataContext = this;
	}
	#endregion


	#region PROPERTIES

	public UxState UxState
	{
		get => (UxState)GetValue(UxStateProperty);
		set => SetValue(UxStateProperty, value);
	}

	public UxIllustration Illustration
	{
		get => (UxIllustration)GetValue(IllustrationProperty);
		set => SetValue(IllustrationProperty, value);
	}

	public bool IsBusy
	{
		get => (bool)GetValue(IsBusyProperty);
		set => SetValue(IsBusyProperty, value);
	}

	public bool IsEmpty
	{
		get => (bool)GetValue(IsEmptyProperty);
		set => SetValue(IsEmptyProperty, value);
	}

	public bool IsError
	{
		get => (bool)GetValue(IsErrorProperty);
		set => SetValue(IsErrorProperty, value);
	}

	public string TitleText
	{
		get => (string)GetValue(TitleTextProperty);
		set => SetValue(TitleTextProperty, value);
	}

	public string DescriptionText
	{
		get => (string)GetValue(DescriptionTextProperty);
		set => SetValue(DescriptionTextProperty, value);
	}

	public string LoadingText
	{
		get => (string)GetValue(LoadingTextProperty);
		set => SetValue(LoadingTextProperty, value);
	}

	public string LeftButtonText
	{
		get => (string)GetValue(LeftButtonTextProperty);
		set => SetValue(LeftButtonTextProperty, value);
	}

	public string RightButtonText
	{
		get => (string)GetValue(RightButtonTextProperty);
		set => SetValue(RightButtonTextProperty, value);
	}

	#endregion


	#region LOCAL METHODS

	/// <summary>
	/// Converts the new state into the three flags, with at most one flag true. For example,
	/// setting `Empty` gives false/true/false and loads the illustration, and setting `Error` gives
	/// false/false/true.
	/// </summary>
	private static void PropertyUxStateChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
	{
		var state = (ControlState)o;
		// The image is hidden before every switch and only `LoadIllustration` makes it visible
		// again, so any state other than `Empty` ends with no illustration.
		state._illustation_image.Visibility = Visibility.Hidden;
		switch ((UxState)args.NewValue)
		{
			case galneTra.Platform.Standard.Models.Shared.Enums.UxState.Idle:
				state.IsBusy = false;
				state.IsEmpty = false;
				state.IsError = false;
				break;
			case galneTra.Platform.Standard.Models.Shared.Enums.UxState.Busy:
				state.IsBusy = true;
				state.IsEmpty = false;
				state.IsError = false;
				break;
			case galneTra.Platform.Standard.Models.Shared.Enums.UxState.Error:
				state.IsBusy = false;
				state.IsEmpty = false;
				state.IsError = true;
				// Clears the left caption on entering the error state; it is not restored when the
				// state changes back.
				state.LeftButtonText = string.Empty;
				break;
			case galneTra.Platform.Standard.Models.Shared.Enums.UxState.Empty:
				state.IsBusy = false;
				state.IsEmpty = true;
				state.IsError = false;
				LoadIllustration(state, state.Illustration);
				break;
			case galneTra.Platform.Standard.Models.Shared.Enums.UxState.NotFound:
			case galneTra.Platform.Standard.Models.Shared.Enums.UxState.Unauthorized:
			case galneTra.Platform.Standard.Models.Shared.Enums.UxState.ServerError:
				// These states return after the image was hidden but leave the flags as they were,
				// so whatever state was shown before stays flagged.
				return;
			default:
				// Any other enum value throws.
				throw new ArgumentOutOfRangeException();
		}
	}

	/// <summary>
	/// Begins with the generic empty-state icon. Two illustrations replace that path and then jump
	/// to the shared case that assigns and shows the image. `ErrorState` and `NotFoundState` keep
	/// the generic icon, and any other value throws.
	/// </summary>
	private static void LoadIllustration(ControlState state, UxIllustration illustration)
	{
		var imagePath = "pack://application:,,,/galneTra.UI.Desktop;component/Assets/Icons/empty_state.png";

		switch (illustration)
		{
			case UxIllustration.NoStudentState:
				imagePath = "pack://application:,,,/galneTra.UI.Desktop;component/Assets/Defaults/Student.png";
				goto case UxIllustration.EmptyState;

			case UxIllustration.EmptySchedule:
				imagePath = "pack://application:,,,/galneTra.UI.Desktop;component/Assets/Icons/empty_schedule.png";
				goto case UxIllustration.EmptyState;

			case UxIllustration.EmptyState:
			case UxIllustration.ErrorState:
			case UxIllustration.NotFoundState:
				// A pack URI resolves to a resource compiled into the desktop assembly.
				state._illustation_image.Source = new BitmapImage(new Uri(imagePath));
				state._illustation_image.Visibility = Visibility.Visible;
				break;

			default:
				throw new ArgumentOutOfRangeException(nameof(UxIllustration), illustration, null);
		}
	}

	#endregion


	#region EVENTS
	/// <summary>
	/// Raised from the left button handler, with no arguments.
	/// </summary>
	public event Action OnLeftClick;

	public event Action OnRightClick;
	#endregion


	#region EVENT HANDLERS
	/// <summary>
	/// The null-conditional call means a click with no subscriber does nothing. Because the handler
	/// is virtual, a derived control can replace this behaviour.
	/// </summary>
	protected virtual void Left_OnClick(object sender, RoutedEventArgs e) => OnLeftClick?.Invoke();

	protected virtual void Right_OnClick(object sender, RoutedEventArgs e) => OnRightClick?.Invoke();
	#endregion

}
