/*
 * Carries the two positions of an item moved in a reorder: the index it was taken from and the
 * index where it was placed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Components.Controls
{
    public sealed class OrderChangedEventArgs : EventArgs
    {
        public OrderChangedEventArgs(int oldIndex, int newIndex)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public int OldIndex { get; }
        public int NewIndex { get; }
    }
}
