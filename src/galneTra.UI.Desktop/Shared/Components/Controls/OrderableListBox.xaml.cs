/*
 * Implements a vertical list whose items the user reorders by dragging, moving the entry in the
 * bound collection when it is dropped. A left press records the item and its container. A mouse
 * move past the system's vertical drag distance starts a drag, with an adorner showing the item.
 * Drag-over picks the nearest slot and slides the items in between with short animations, and drop
 * moves the item and raises OnMoved. The private fields carry this drag state between the handlers
 * and are cleared once the blocking drag call returns.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace galneTra.UI.Desktop.Shared.Components.Controls
{
    public class OrderableListBox : ItemsControl
    {
        /// <summary>
        /// Adorner that follows the pointer during a drag; null whenever no drag is running or the
        /// control had no adorner layer.
        /// </summary>
        private DragDropAdorner? _adorner;
        /// <summary>
        /// Where the left button went down, in this control's coordinates; null means no press is
        /// pending, which also blocks a drag from starting.
        /// </summary>
        private Point? _dragStartPoint;
        private object? _dragSource;
        private OrderableListBoxItem? _dragSourceContainer;
        /// <summary>
        /// Index of the dragged item when the drag began, or -1 when no drag is running.
        /// </summary>
        private int _sourceIndex = -1;
        /// <summary>
        /// Index the items are currently animated toward; compared on each drag-over so animations
        /// restart only when the target slot changes, and favoured in GetDropTargetIndex.
        /// </summary>
        private int _lastDropTargetIndex = -1;
        /// <summary>
        /// Last animated Y offset per item index, so AnimateItemShift skips items whose offset has
        /// not changed instead of restarting their animation.
        /// </summary>
        private readonly Dictionary<int, double> _shiftTargets = new();

        private static readonly Duration _animDuration = new(TimeSpan.FromMilliseconds(200));
        private static readonly IEasingFunction _animEase = new CubicEase { EasingMode = EasingMode.EaseOut };

        public event EventHandler<OrderChangedEventArgs>? OnMoved;
        /// <summary>
        /// Raised for both Checked and Unchecked from any ToggleButton inside the list, so a
        /// handler has to tell the two apart on its own.
        /// </summary>
        public event EventHandler<RoutedEventArgs>? OnChecked;

        public OrderableListBox()
        {
            // AllowDrop is needed for the drag and drop handlers below to be called; the
            // transparent background makes empty areas hit-testable, so the drag keeps being
            // tracked over gaps between items.
            AllowDrop = true;
            Background = Brushes.Transparent;
            BorderBrush = Brushes.Gainsboro;
            BorderThickness = new Thickness(0);
            Padding = new Thickness(4);

            // Preview (tunnelling) events are used so the press and move are seen even when a
            // child control inside an item handles the mouse itself.
            PreviewMouseLeftButtonDown += Items_PreviewMouseLeftButtonDown;
            PreviewMouseMove += Items_PreviewMouseMove;
            PreviewMouseLeftButtonUp += Items_PreviewMouseLeftButtonUp;
            DragOver += Items_DragOver;
            DragLeave += Items_DragLeave;
            Drop += Items_Drop;
            GiveFeedback += Items_GiveFeedback;
            QueryContinueDrag += Items_QueryContinueDrag;

            AddHandler(ToggleButton.CheckedEvent, (RoutedEventHandler)((_, e) => OnChecked?.Invoke(this, e)));
            AddHandler(ToggleButton.UncheckedEvent, (RoutedEventHandler)((_, e) => OnChecked?.Invoke(this, e)));
        }

        /// <summary>
        /// Every item gets an OrderableListBoxItem container, which the drag code relies on when it
        /// casts containers.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride() => new OrderableListBoxItem();

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is not OrderableListBoxItem container) return;

            // If the item type has a public property named Item, that value is shown as content
            // instead of the item itself; otherwise the content set by the base call stays.
            var content = item.GetType().GetProperty("Item")?.GetValue(item);
            if (content is not null)
                container.Content = content;

            // Two-way binding keeps the container's IsSelected in step with a Selected property on
            // the item, so a change on either side reaches the other.
            container.SetBinding(OrderableListBoxItem.IsSelectedProperty, new Binding("Selected") { Source = item, Mode = BindingMode.TwoWay });
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            if (element is OrderableListBoxItem container)
            {
                // Undoes what PrepareContainerForItemOverride set, so a reused or discarded
                // container no longer points at the old item.
                BindingOperations.ClearBinding(container, OrderableListBoxItem.IsSelectedProperty);
                container.Content = null;
                container.ContentTemplate = null;
            }
            base.ClearContainerForItemOverride(element, item);
        }

        private void Items_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press can land on any element inside an item; walking up the visual tree finds
            // its container, and a press outside every item starts nothing.
            if (e.OriginalSource is not DependencyObject src) return;

            var container = FindContainerFromVisualTree(src);
            if (container is null) return;

            var item = ItemContainerGenerator.ItemFromContainer(container);
            // UnsetValue means the container is not one this control generated.
            if (item == DependencyProperty.UnsetValue) return;

            _dragStartPoint = e.GetPosition(this);
            _dragSource = item;
            _dragSourceContainer = container;
        }

        private void Items_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs _)
        {
            // Releasing the button before the drag threshold is reached drops the pending drag, so
            // a plain click never starts a reorder.
            _dragStartPoint = null;
            _dragSource = null;
            _dragSourceContainer = null;
        }

        private void Items_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Any missing part of the pending press, or a move with the left button up, clears the
            // state so a later move cannot start a drag from a stale press.
            if (_dragStartPoint is not { } origin || _dragSource is null || _dragSourceContainer is null ||
                e.LeftButton != MouseButtonState.Pressed)
            {
                _dragStartPoint = null; _dragSource = null; _dragSourceContainer = null;
                return;
            }

            var currentPos = e.GetPosition(this);
            // Only vertical travel counts: if the system minimum were 4 pixels, moving from Y 10
            // to Y 14 does nothing and Y 15 starts the drag; horizontal movement alone never does.
            if (Math.Abs(currentPos.Y - origin.Y) <= SystemParameters.MinimumVerticalDragDistance) return;

            var layer = AdornerLayer.GetAdornerLayer(this);
            // Without an adorner layer the drag still runs, only without the floating copy of the
            // item.
            if (layer is not null)
            {
                _adorner = new DragDropAdorner(this, _dragSourceContainer, currentPos);
                layer.Add(_adorner);
            }

            // IsDragging lets the container's style mark the dragged item while it stays in its
            // place.
            _dragSourceContainer.IsDragging = true;
            _sourceIndex = ItemContainerGenerator.IndexFromContainer(_dragSourceContainer);
            // Starting the target at the source index means drag-over only animates once the
            // pointer reaches a different slot.
            _lastDropTargetIndex = _sourceIndex;
            _shiftTargets.Clear();

            var data = new DataObject(_dragSource.GetType(), _dragSource);
            // DoDragDrop blocks until the drag ends by a drop or a cancel, while DragOver, Drop
            // and QueryContinueDrag run meanwhile; the lines after it are the clean-up for every
            // outcome.
            DragDrop.DoDragDrop(this, data, DragDropEffects.Move);

            RemoveAdorner();
            ResetItemVisuals();
            // _sourceIndex has to stay valid until Drop has used it, which is why it is reset only
            // here, after DoDragDrop returns.
            _dragStartPoint = null; _dragSource = null; _dragSourceContainer = null; _sourceIndex = -1;
        }

        private void Items_DragOver(object sender, DragEventArgs e)
        {
            // Data dragged in from elsewhere finds no _dragSource here and is refused.
            if (_dragSource is null) { e.Effects = DragDropEffects.None; e.Handled = true; return; }

            e.Effects = DragDropEffects.Move;
            e.Handled = true;

            var dropPos = e.GetPosition(this);
            _adorner?.UpdatePosition(dropPos);

            int dropIndex = GetDropTargetIndex(dropPos);
            // A negative index means no container could be measured; the same index as last time
            // needs no new animation.
            if (dropIndex < 0 || dropIndex == _lastDropTargetIndex)
                return;

            _lastDropTargetIndex = dropIndex;
            AnimateItemShift(_sourceIndex, dropIndex);
        }

        private void Items_DragLeave(object sender, DragEventArgs e)
        {
            var pos = e.GetPosition(this);
            // DragLeave also fires when the pointer passes onto a child element, so the shifts are
            // kept while the position is still inside the control's bounds and reset only once it
            // has really left.
            if (pos.X >= 0 && pos.X <= ActualWidth && pos.Y >= 0 && pos.Y <= ActualHeight) return;

            // Setting the target back to the source index lets the next drag-over over any other
            // slot animate again.
            _lastDropTargetIndex = _sourceIndex;
            _shiftTargets.Clear();
            ResetItemTransforms();
        }

        private void Items_Drop(object sender, DragEventArgs e)
        {
            if (_dragSource is null) return;

            // Only a list assigned through ItemsSource can be reordered; with items added directly
            // to Items this cast gives null and the drop only resets the animation.
            var items = ItemsSource as System.Collections.IList;
            var dropPos = e.GetPosition(this);
            int targetIndex = GetDropTargetIndex(dropPos);

            if (targetIndex < 0 || items is null || targetIndex == _sourceIndex) { ResetItemTransforms(); return; }

            int oldIndex = _sourceIndex;
            // Offsets are removed at once, without animation, before the collection changes, so
            // containers do not slide from their shifted positions after being rearranged.
            ResetItemTransforms(instant: true);

            // An ObservableCollection is moved through a dynamic Move call, giving one move
            // change; any other IList gets RemoveAt then Insert at the same index, which for a
            // move from 1 to 3 places the item at 3 after the list has shrunk, the same result as
            // Move.
            if (HasMoveMethod(items))
            {
                dynamic collection = items;
                collection.Move(oldIndex, targetIndex);
            }
            else
            {
                var item = items[oldIndex];
                items.RemoveAt(oldIndex);
                items.Insert(targetIndex, item);
            }

            // Listeners get the index before and after, e.g. 1 and 3 when the second item was
            // dropped on the fourth slot.
            OnMoved?.Invoke(this, new OrderChangedEventArgs(oldIndex, targetIndex));
        }

        /// <summary>
        /// Keeps the standard move cursor; the adorner provides the visual copy of the item.
        /// </summary>
        private void Items_GiveFeedback(object sender, GiveFeedbackEventArgs e) { e.UseDefaultCursors = true; e.Handled = true; }

        private void Items_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Escape cancels the drag and clears the visuals right away; the clean-up after
            // DoDragDrop still runs once that call returns, and RemoveAdorner tolerates the second
            // call.
            if (!e.EscapePressed) return;
            e.Action = DragAction.Cancel;
            RemoveAdorner();
            ResetItemVisuals();
        }

        /// <summary>
        /// Slides each item between source and target by one slot so a gap opens where the dragged
        /// item would land. With source 1 and target 3, items 2 and 3 move up by their height plus
        /// 2 pixels; with source 3 and target 1, items 1 and 2 move down; the source and all other
        /// items go to 0.
        /// </summary>
        private void AnimateItemShift(int sourceIndex, int targetIndex)
        {
            if (sourceIndex < 0 || targetIndex < 0) return;
            int itemCount = Items.Count;

            for (int i = 0; i < itemCount; i++)
            {
                var container = FindContainerForIndex(i);
                // Indexes with no generated container are skipped.
                if (container is null) continue;

                var transform = EnsureTranslateTransform(container);
                double targetY;

                if (i == sourceIndex)
                    targetY = 0;
                else if (sourceIndex < targetIndex && i > sourceIndex && i <= targetIndex)
                    targetY = -(container.ActualHeight + 2);
                else if (sourceIndex > targetIndex && i >= targetIndex && i < sourceIndex)
                    targetY = container.ActualHeight + 2;
                else
                    targetY = 0;

                // An animation is restarted only when an item's target moved by at least half a
                // pixel, so repeated drag-overs leave running slides alone.
                if (_shiftTargets.TryGetValue(i, out var prev) && Math.Abs(prev - targetY) < 0.5)
                    continue;

                _shiftTargets[i] = targetY;
                var bind = new DoubleAnimation { To = targetY, Duration = _animDuration, EasingFunction = _animEase };
                transform.BeginAnimation(TranslateTransform.YProperty, bind);
            }
        }

        /// <summary>
        /// Brings every item back to offset 0 and forgets the cached targets. By default it
        /// animates back; instant first removes the running animation, since an animated value
        /// would otherwise override setting Y directly.
        /// </summary>
        private void ResetItemTransforms(bool instant = false)
        {
            _shiftTargets.Clear();
            int itemCount = Items.Count;
            for (int i = 0; i < itemCount; i++)
            {
                var container = FindContainerForIndex(i);
                if (container is null) continue;
                var transform = EnsureTranslateTransform(container);
                if (instant)
                {
                    transform.BeginAnimation(TranslateTransform.YProperty, null);
                    transform.Y = 0;
                }
                else
                {
                    var bind = new DoubleAnimation { To = 0, Duration = _animDuration, EasingFunction = _animEase };
                    transform.BeginAnimation(TranslateTransform.YProperty, bind);
                }
            }
        }

        private void RemoveAdorner()
        {
            if (_adorner is null) return;
            var layer = AdornerLayer.GetAdornerLayer(this);
            layer?.Remove(_adorner);
            _adorner = null;
        }

        /// <summary>
        /// Ends the dragged look of the source container and forgets it, then slides all items
        /// back; -1 leaves no slot counted as the current target.
        /// </summary>
        private void ResetItemVisuals()
        {
            if (_dragSourceContainer is not null) { _dragSourceContainer.IsDragging = false; _dragSourceContainer = null; }
            _lastDropTargetIndex = -1;
            _shiftTargets.Clear();
            ResetItemTransforms();
        }

        /// <summary>
        /// Finds the item whose vertical center is closest to the pointer. The current target's
        /// distance is reduced by a quarter of its slot height so the choice holds near boundaries:
        /// with 40-pixel slots, a pointer 15 pixels from the current target's center counts as 5
        /// and beats a neighbour 12 pixels away. Returns -1 when there are no items or no
        /// measurable containers.
        /// </summary>
        private int GetDropTargetIndex(Point mousePos)
        {
            int itemCount = Items.Count;
            if (itemCount == 0) return -1;

            var first = FindContainerForIndex(0);
            if (first is null) return -1;

            // The parent of the first container is taken as the panel holding all of them; layout
            // slots are relative to it, so its transform to this control converts each center
            // before comparing.
            if (VisualTreeHelper.GetParent(first) is not Visual itemsHost) return -1;

            GeneralTransform listToHost;
            // TransformToAncestor throws when the panel is not below this control in the visual
            // tree; that case yields -1 instead of failing the drag.
            try { listToHost = itemsHost.TransformToAncestor(this); }
            catch { return -1; }

            int bestIndex = -1;
            double bestDelta = double.MaxValue;

            for (int i = 0; i < itemCount; i++)
            {
                var container = FindContainerForIndex(i);
                if (container is null) continue;

                var slot = LayoutInformation.GetLayoutSlot(container);
                // Only Y is compared, so X is left at 0.
                var centerInHost = new Point(0, slot.Y + slot.Height / 2);
                var centerInList = listToHost.Transform(centerInHost);
                double deltaY = Math.Abs(mousePos.Y - centerInList.Y);

                if (i == _lastDropTargetIndex)
                    deltaY = Math.Max(0, deltaY - slot.Height * 0.25);

                if (deltaY < bestDelta)
                {
                    bestDelta = deltaY;
                    bestIndex = i;
                }
            }

            return bestIndex;
        }

        private OrderableListBoxItem? FindContainerFromVisualTree(DependencyObject element)
        {
            // Stops at the list itself, so an element outside any item gives null.
            while (element is not null && element != this)
            {
                if (element is OrderableListBoxItem item) return item;
                element = VisualTreeHelper.GetParent(element);
            }
            return null;
        }

        private OrderableListBoxItem? FindContainerForIndex(int index)
        {
            if (index < 0) return null;
            return ItemContainerGenerator.ContainerFromIndex(index) as OrderableListBoxItem;
        }

        /// <summary>
        /// Reuses the container's translate transform unless it is frozen, because a frozen one
        /// cannot be animated; otherwise any other render transform on the container is replaced.
        /// </summary>
        private static TranslateTransform EnsureTranslateTransform(OrderableListBoxItem container)
        {
            if (container.RenderTransform is TranslateTransform existing && !existing.IsFrozen)
                return existing;

            var transform = new TranslateTransform();
            container.RenderTransform = transform;
            container.RenderTransformOrigin = new Point(0.5, 0.5);
            return transform;
        }

        /// <summary>
        /// Matches only the exact ObservableCollection&lt;T&gt; type; derived collections take the
        /// RemoveAt and Insert path.
        /// </summary>
        private static bool HasMoveMethod(object list)
        {
            var type = list.GetType();
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.ObjectModel.ObservableCollection<>);
        }
    }

    public class OrderableListBoxItem : ContentControl
    {
        /// <summary>
        /// Loaded once when the type is first used and shared by every container.
        /// </summary>
        private static readonly Style _defaultStyle = LoadStyle();

        private static Style LoadStyle()
        {
            var rd = new ResourceDictionary { Source = new Uri("pack://application:,,,/Components/Controls/OrderableListBoxItemStyle.xaml", UriKind.Absolute) };
            // The style is read under the type key, the way an implicit style for the type is
            // stored.
            return (Style)rd[typeof(OrderableListBoxItem)];
        }

        /// <summary>
        /// Two-way by default, so the binding made in PrepareContainerForItemOverride writes
        /// changes back to the item.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(OrderableListBoxItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }

        public static readonly DependencyProperty IsDraggingProperty =
            DependencyProperty.Register(nameof(IsDragging), typeof(bool), typeof(OrderableListBoxItem), new FrameworkPropertyMetadata(false));

        public bool IsDragging { get => (bool)GetValue(IsDraggingProperty); set => SetValue(IsDraggingProperty, value); }

        /// <summary>
        /// Assigning the style directly makes it apply even where no implicit style for the type is
        /// in scope.
        /// </summary>
        public OrderableListBoxItem() => Style = _defaultStyle;
    }
}
