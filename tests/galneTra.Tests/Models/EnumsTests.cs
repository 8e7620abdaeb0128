using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Security.Authorization;
using Xunit;

namespace galneTra.Tests.Models;

/// <summary>
/// The enum values that name a policy, a file or a currency: each member keeps a value of its own, a format its whole
/// extension and a currency its own name; a recurrence rule reads each of its parts or is refused.
/// </summary>
public class EnumsTests
{
    [Fact]
    public void Each_permission_names_its_own_policy()
    {
        Assert.Equal("PrivilegeList", new HasPermissionAttribute(Permission.PrivilegeList).Policy);
        Assert.Equal("SchoolSeed", new HasPermissionAttribute(Permission.SchoolSeed).Policy);
    }

    [Fact]
    public void A_file_format_gives_its_whole_extension()
    {
        Assert.Equal("pdf", galneTra.Platform.Models.Shared.Enums.Extensions.GetExtension(FileFormat.Pdf));
    }

    [Fact]
    public void A_currency_carries_its_own_name_and_symbol()
    {
        Assert.Equal("Malaysian Ringgit", Currency.MYR.Name());
        Assert.Equal("RM", Currency.MYR.Symbol());
        Assert.Equal("UDI", Currency.MXV.Symbol());
    }

    [Fact]
    public void A_recurrence_rule_is_read_whole_or_refused()
    {
        var rule = new RRule();
        rule.Parse("RRULE:FREQ=WEEKLY;INTERVAL=2");
        Assert.Equal(TimeInterval.Weekly, rule.Freq);
        Assert.Equal(2, rule.Interval);
        Assert.Throws<FormatException>(() => new RRule().Parse("RRULE:FREQ=DAILY;BYHOUR=9,17"));
    }
}
