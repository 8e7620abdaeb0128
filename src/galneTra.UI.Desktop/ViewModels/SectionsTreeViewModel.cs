/*
 * Sets up a list view of sections whose command asks the client for the sections of the school
 * given to the constructor.
 */
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campaigns.Sections;

namespace galneTra.UI.Desktop.ViewModels;

public sealed class SectionsTreeViewModel : ReactiveListView<SectionModel>
{
    public SectionsTreeViewModel(Id schoolId, SectionClient client)
    {
        Title = Lang.Academic_Planning;

        Command = Of(() => client.Query(schoolId));
    }
}
