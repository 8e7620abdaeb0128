/*
 * Two choices for which end of a sequence to start from.
 */
namespace galneTra.UI.Desktop.Components.Base;

internal enum StartWith
{
    FirstItem,
    LastItem
}
