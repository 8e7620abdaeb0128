using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Security.Authorization;
using Xunit;

namespace galneTra.Tests.Models;

/// <summary>
/// The enum values that name a policy or a file: each member keeps a value of its own, and a format its whole extension.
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
}
