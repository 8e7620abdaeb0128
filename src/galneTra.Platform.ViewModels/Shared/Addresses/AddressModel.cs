/*
 * Extends the address create form with an optional zone and renders the address as a two-line
 * display string.
 */
using System.Text;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.ViewModels.Geo.Zones;

namespace galneTra.Platform.ViewModels.Shared.Addresses;

public record AddressModel : Forms.AddressCreateForm
{
 public ZoneModel? Zone { get; set; } = default!;

 public override string ToString()
 {
  var sb = new StringBuilder();
  // Street and Zip share the first line; a null culture leaves the country name empty.
  sb.AppendFormat("{0} {1}{2}{3} {4}", Street, Zip, Environment.NewLine, City, Country.Culture()?.CountryName());
  return sb.ToString();
 }
}
