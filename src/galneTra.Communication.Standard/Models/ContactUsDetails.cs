using galneTra.Platform.Models.Geo;

namespace galneTra.Communication.Standard.Models;

public record ContactUsDetails
{
    public string Name { get; set; }
    public string Message { get; set; }
    public Address Address { get; set; }

    /// <summary>
    /// Leaves the address parts empty when Address is null.
    /// </summary>
    public override string ToString() => $"{Name} - {Message} - {Address?.Company} - {Address?.City} - {Address?.Country} - {Address?.Zip} - {Address?.Street}";
}
