using galneTra.Platform.Models.Geo;

namespace galneTra.Communication.Standard.Models;

public record ContactUsDetails
{
    public string Name { get; set; }
    public string Message { get; set; }
    public Address Address { get; set; }

    /// <summary>
    /// Throws if Address is null, since each address field is read without a null check.
    /// </summary>
    public override string ToString() => $"{Name} - {Message} - {Address.Company} - {Address.City} - {Address.Country} - {Address.Zip} - {Address.Street}";
}
