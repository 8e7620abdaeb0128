/*
 * These tests check that each resource class returns text for one of its keys.
 */
using galneTra.Academics.ViewModels.Resources;
using Xunit;
using GeoLang = galneTra.Platform.Geo.Standard.Lang;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Tests.Standard;

public class ResourcesTests
{
    [Fact]
    public void Each_resource_class_looks_up_its_text()
    {
        // Only this key is compared with exact text; the others only need to be non-blank.
        Assert.Equal("Operation aborted.", Lang.Operation_aborted_);
        Assert.False(string.IsNullOrWhiteSpace(GeoLang.Sms));
        Assert.False(string.IsNullOrWhiteSpace(R.Staff_is_busy));
        Assert.False(string.IsNullOrWhiteSpace(galneTra.Portal.ViewModels.Resources.PortalLang._0__SMS_Pack));
    }
}
