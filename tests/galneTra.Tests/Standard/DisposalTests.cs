using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Telemetry;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace galneTra.Tests.Standard;

public class DisposalTests
{
    [Fact]
    public void What_is_disposed_stays_disposed()
    {
        // A cleanup tied to a token runs once, though the token is cancelled after an explicit dispose.
        using var cancellation = new CancellationTokenSource();
        var cleanups = 0;
        new Disposable(() => cleanups++, cancellation.Token).Dispose();
        cancellation.Cancel();
        Assert.Equal(1, cleanups);

        // Telemetry sent after dispose is dropped.
        var telemetry = new OpenTelemetryTelemetry(null!, NullLogger<OpenTelemetryTelemetry>.Instance);
        telemetry.Dispose();
        telemetry.Event("after", "dispose", []);
        telemetry.SetGlobalProperty("after", "dispose");
    }
}
