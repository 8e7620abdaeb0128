using galneTra.Platform.Standard;
using Xunit;

namespace galneTra.Tests.Standard;

public class ResourcesTests
{
    [Fact]
    public void Lang_looks_up_its_text()
    {
        Assert.Equal("Operation aborted.", Lang.Operation_aborted_);
    }
}
