/*
 * Lists the sections of the current workspace. The constructor builds a command that queries
 * SectionClient filtered by the workspace id, and raises OnLoaded when that query completes.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public sealed class SectionsTreeViewModel : ReactiveListView<SectionModel, SectionClient>
{
    public EventHandler? OnLoaded { get; set; }

    public SectionsTreeViewModel()
    {
        Title = R.Academic_Planning;

        // OnLoaded is raised from the command's completion callback, so handlers attached after a
        // load has finished miss that load.
        Command = Of(() => App.Get<SectionClient>().Query(e => e.OrganizationId = App.Settings.Workspace.Id), onCompleted: () => OnLoaded?.Invoke(this, EventArgs.Empty));
    }
}
