/*
 * An overlay that turns one UxState value into the IsBusy, IsEmpty and IsError flags its XAML
 * binds to. The UxState change callback is the only place these flags are set. It hides the
 * illustration image and sets the flags for the new state. For UxState.State it also calls
 * LoadIllustration, which picks an image from the current Illustration and shows it. The texts are
 * dependency properties with localized defaults, and OnHint_OnClick raises OnActionClick for the
 * hosting view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.UI.Desktop.ViewModels.Enums;

namespace galneTra.UI.Desktop.Components
{
  internal partial class ControlState : UserControl
  {
    /// <summary>
    /// Every change runs the callback below, but WPF does not run it for the default value. Until
    /// UxState is set to a value other than Busy, the flags keep their false defaults.
    /// </summary>
    public static readonly DependencyProperty UxStateProperty = DependencyProperty.Register("UxState", typeof(UxState), typeof(ControlState),
      new FrameworkPropertyMetadata(UxState.Busy, FrameworkPropertyMetadataOptions.AffectsRender, (o, args) =>
      {
        ControlState state = (ControlState) o;
        // The image is hidden on every change and only LoadIllustration makes it visible again, so
        // only the State case shows an illustration.
        state._illustation_image.Visibility = Visibility.Hidden;

        UxState uxState = (UxState) args.NewValue;
        switch (uxState)
        {
          // Empty clears all three flags, so every part driven by them is off.
          case UxState.Empty:
            state.IsBusy = false;
            state.IsEmpty = false;
            state.IsError = false;
            break;
          case UxState.Busy:
            state.IsBusy = true;
            state.IsEmpty = false;
            state.IsError = false;
            break;
          case UxState.Error:
            state.IsBusy = false;
            state.IsEmpty = false;
            state.IsError = true;
            // Error also clears ActionText, so a caller that wants an action label must set it
            // after switching to Error.
            state.ActionText = string.Empty;
            break;
          case UxState.State:
            state.IsBusy = false;
            state.IsEmpty = true;
            state.IsError = false;
            // Illustration is read only at the moment of this switch. Changing it later has no
            // callback and does not reload the image until UxState changes to State again.
            LoadIllustration(state, state.Illustration);
            break;
          // These three states only hide the image and leave IsBusy, IsEmpty and IsError as the
          // previous state left them.
          case UxState.NotFound:
            break;
          case UxState.LoadAll:
            break;
          case UxState.StateBlank:
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }));

    public static readonly DependencyProperty IllustrationProperty = DependencyProperty.Register(
      nameof(Illustration), typeof(UxIllustration), typeof(ControlState),
      new PropertyMetadata(UxIllustration.EmptyState));

    public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(nameof(IsBusy), typeof(bool),
      typeof(ControlState), new PropertyMetadata(default(bool)));

    public static readonly DependencyProperty IsEmptyProperty = DependencyProperty.Register(nameof(IsEmpty),
      typeof(bool), typeof(ControlState), new PropertyMetadata(default(bool)));

    public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register(nameof(IsError),
      typeof(bool), typeof(ControlState), new PropertyMetadata(default(bool)));

    public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register(nameof(TitleText),
      typeof(string), typeof(ControlState),
      new PropertyMetadata(Lang.ControlState_It_s_a_bit_empty_here___));

    public static readonly DependencyProperty LoadingTextProperty = DependencyProperty.Register(nameof(LoadingText),
      typeof(string), typeof(ControlState),
      new PropertyMetadata(Lang.Loading____));

    public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register(nameof(ActionText),
      typeof(string), typeof(ControlState), new PropertyMetadata(default(string)));

    public static readonly DependencyProperty DescriptionTextProperty = DependencyProperty.Register(
      nameof(DescriptionText), typeof(string), typeof(ControlState), new PropertyMetadata(default(string)));

    /// <summary>
    /// Raised by OnHint_OnClick with no arguments, so subscribers get no sender.
    /// </summary>
    public event Action OnActionClick;

    public static readonly RoutedEvent ActionClickEvent =
      EventManager.RegisterRoutedEvent("ActionClick", RoutingStrategy.Bubble, typeof(Action), typeof(ControlState));

    public ControlState()
    {
      InitializeComponent();
      // Only the layout root gets this control as DataContext, so its bindings reach these
      // properties while the control's own DataContext still comes from its parent.
      _layout_root.DataContext = this;
    }

    public UxState UxState
    {
      get => (UxState) GetValue(UxStateProperty);
      set => SetValue(UxStateProperty, value);
    }

    public UxIllustration Illustration
    {
      get => (UxIllustration) GetValue(IllustrationProperty);
      set => SetValue(IllustrationProperty, value);
    }

    public bool IsBusy
    {
      get => (bool) GetValue(IsBusyProperty);
      set => SetValue(IsBusyProperty, value);
    }

    public bool IsEmpty
    {
      get => (bool) GetValue(IsEmptyProperty);
      set => SetValue(IsEmptyProperty, value);
    }

    public bool IsError
    {
      get => (bool) GetValue(IsErrorProperty);
      set => SetValue(IsErrorProperty, value);
    }

    public string TitleText
    {
      get => (string) GetValue(TitleTextProperty);
      set => SetValue(TitleTextProperty, value);
    }

    public string DescriptionText
    {
      get => (string) GetValue(DescriptionTextProperty);
      set => SetValue(DescriptionTextProperty, value);
    }

    public string LoadingText
    {
      get => (string) GetValue(LoadingTextProperty);
      set => SetValue(LoadingTextProperty, value);
    }

    public string ActionText
    {
      get => (string) GetValue(ActionTextProperty);
      set => SetValue(ActionTextProperty, value);
    }

    private static void LoadIllustration(ControlState state, UxIllustration illustration)
    {
      // This default path is kept for every illustration that no case below changes, such as
      // EmptyState, ErrorState and NotFoundState.
      string iconPath = @"pack://application:,,,/galneTra;component/Resources/icons/empty_state.png";

      switch (illustration)
      {
        case UxIllustration.NoStudentState:
          iconPath = "pack://application:,,,/galneTra;component/Resources/Defaults/Student.png";
          break;
        case UxIllustration.EmptySchedule:
          iconPath = @"pack://application:,,,/galneTra;component/Resources/icons/empty_schedule.png";
          break;
        case UxIllustration.EmptyState:
        case UxIllustration.ErrorState:
        case UxIllustration.NotFoundState:
          break;
        default: throw new ArgumentOutOfRangeException(nameof(UxIllustration), illustration, null);
      }

      // The image is made visible only after its source is set, which undoes the hide done at the
      // start of the UxState callback.
      state._illustation_image.Source = new BitmapImage(new Uri(iconPath));
      state._illustation_image.Visibility = Visibility.Visible;
    }

    protected virtual void OnHint_OnClick(object sender, RoutedEventArgs e)
    {
      OnActionClick?.Invoke();
    }
  }
}
