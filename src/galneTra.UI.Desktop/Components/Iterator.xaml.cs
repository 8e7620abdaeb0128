/*
 * A previous/next selector over an ObservableDictionary shown in an inner combo box. Setting
 * ItemsSource queues the swap on the dispatcher. Then OnCollectionChanged selects the first or
 * last item according to StartWith and sets the arrow visibility, and the same runs on every
 * collection change. The arrow handlers step the index within bounds and copy the combo box text
 * to the label.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using galneTra.Platform.Standard.Constructs;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Components.Controls
{
  [DebuggerNonUserCode]
  internal partial class Iterator : UserControl
  {
    public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register(nameof(SelectedValue),
      typeof(object), typeof(Iterator), new PropertyMetadata(default(object)));

    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource),
      typeof(ObservableDictionary<object, string>), typeof(Iterator), new PropertyMetadata(default(object)));

    public static readonly DependencyProperty StartWithProperty = DependencyProperty.Register(nameof(StartWith),
      typeof(StartWith), typeof(Iterator), new PropertyMetadata(StartWith.LastItem));

    public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(nameof(Foreground),
      typeof(Brush), typeof(Iterator), new PropertyMetadata(new SolidColorBrush(Colors.DimGray)));


    public Iterator()
    {
      InitializeComponent();
      _layout_root.DataContext = this;
    }

    public event EventHandler OnSelectionChanged;

    private void BackwardButton_OnClick(object sender, RoutedEventArgs a)
    {
      this.TrackClick(nameof(BackwardButton_OnClick));

      if (_the_combo_box.SelectedIndex < 1)
        return;

      _the_combo_box.SelectedIndex--;
      // The label is copied from the combo box text after the index moves, since the selection
      // handler does not touch it.
      _the_label.Content = _the_combo_box.Text;
    }

    private void ForwardButton_OnClick(object sender, RoutedEventArgs a)
    {
      this.TrackClick(nameof(ForwardButton_OnClick));

      // With 3 items at index 2, 2 + 1 >= 3 stops the step. With no selection (-1) and 3 items, 0
      // >= 3 fails, so the first item gets selected.
      if (_the_combo_box.SelectedIndex + 1 >= _the_combo_box.Items.Count)
        return;

      _the_combo_box.SelectedIndex++;
      _the_label.Content = _the_combo_box.Text;
    }

    private void TheComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // The selected value, not this control, is passed as sender.
      OnSelectionChanged?.Invoke(SelectedValue, e);
      _backward.Visibility = _the_combo_box.SelectedIndex > 0 ? Visibility.Visible : Visibility.Hidden;
      _forward.Visibility = _the_combo_box.SelectedIndex + 1 < _the_combo_box.Items.Count
        ? Visibility.Visible
        : Visibility.Hidden;
    }

    public object SelectedValue
    {
      get => _the_combo_box.SelectedValue;
      set
      {
        _the_combo_box.SelectedValue = value;
        _the_label.Content = _the_combo_box.Text;
      }
    }

    public StartWith StartWith
    {
      get => (StartWith) GetValue(StartWithProperty);
      set => SetValue(StartWithProperty, value);
    }

    public Brush Foreground
    {
      get => (Brush) GetValue(ForegroundProperty);
      set => SetValue(ForegroundProperty, value);
    }

    public ObservableDictionary<object, string> ItemsSource
    {
      get => _the_combo_box.ItemsSource as ObservableDictionary<object, string>;
      set
      {
        // The swap is queued on the dispatcher, so reading ItemsSource right after setting it
        // still returns the old source.
        Dispatcher.InvokeAsync(() =>
        {
          // The handler is detached while the source is replaced, so clearing the old selection
          // does not raise OnSelectionChanged. It is reattached before OnCollectionChanged picks
          // the start item, which does raise it.
          _the_combo_box.SelectionChanged -= TheComboBox_OnSelectionChanged;
          if (_the_combo_box.ItemsSource is ObservableDictionary<object, string> old)
            old.CollectionChanged -= Source_OnCollectionChanged;
          _the_combo_box.ItemsSource = value;
          _the_combo_box.SelectionChanged += TheComboBox_OnSelectionChanged;
          if (value != null)
            value.CollectionChanged += Source_OnCollectionChanged;
          OnCollectionChanged();
        });
      }
    }

    private void Source_OnCollectionChanged(object sender, EventArgs e)
    {
      OnCollectionChanged();
    }

    private void OnCollectionChanged()
    {
      // An empty list keeps the current index, and any non-empty change resets the selection to
      // the first or last item. For example, 5 items with LastItem select index 4 and show only
      // the backward arrow.
      if (_the_combo_box.Items.Count > 0)
      {
        if (StartWith == StartWith.LastItem)
          _the_combo_box.SelectedIndex = _the_combo_box.Items.Count - 1;
        else
          _the_combo_box.SelectedIndex = 0;
      }

      _backward.Visibility = _the_combo_box.SelectedIndex > 0 ? Visibility.Visible : Visibility.Hidden;

      _forward.Visibility = _the_combo_box.SelectedIndex + 1 < _the_combo_box.Items.Count
        ? Visibility.Visible
        : Visibility.Hidden;
    }
  }
}
