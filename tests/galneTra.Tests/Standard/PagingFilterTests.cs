/*
 * These tests check PagingFilter's clamping rules for Take and Skip, and show that a `with` copy
 * changes only the copy.
 */
using galneTra.Platform.Standard.Models;
using Xunit;

namespace galneTra.Tests.Standard;

public class PagingFilterTests
{
    [Fact]
    public void Take_defaults_to_30_and_is_capped_at_1000_and_skip_keeps_only_positive_values()
    {
        var filter = new PagingFilter();
        Assert.Equal(30, filter.Take);
        filter.Take = 5000;
        Assert.Equal(1000, filter.Take);
        // A negative Take falls back to the default of 30 rather than being clamped to zero.
        filter.Take = -1;
        Assert.Equal(30, filter.Take);
        filter.Skip = -5;
        Assert.Equal(0, filter.Skip);
        filter.Skip = 60;
        Assert.Equal(60, filter.Skip);
    }

    [Fact]
    public void A_with_copy_changes_its_own_filters_and_leaves_the_source_alone()
    {
        var filter = new PagingFilter { Skip = 10 };
        // The copy gets Skip 20 while the source keeps 10.
        var copy = filter with { Skip = 20 };
        Assert.Equal(10, filter.Skip);
        Assert.Equal(20, copy.Skip);
    }
}
