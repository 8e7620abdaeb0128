/*
 * Names the ways a page can be split: default, horizontal or vertical.
 */
namespace galneTra.Academics.Reporting.Shared.Components;

public enum PageSplit
{
    Default,
    Horizontal,
    Vertical
}
