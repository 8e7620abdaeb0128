/*
 * Read model for a culture preference. It repeats the create form's constructors and adds only a
 * method that turns the stored country back into a culture.
 */
namespace galneTra.Platform.ViewModels.Shared.CulturePreferences;

using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using System.Globalization;

[SwaggerExclude]
public record CulturePreferenceModel : CulturePreferenceCreateForm
{
    public CulturePreferenceModel()
    {
    }

    public CulturePreferenceModel(CultureInfo cultureInfo):base(cultureInfo)
    {
        
    }
    public CultureInfo Culture()
    {
        return Country.ToCulture();
    }
}
