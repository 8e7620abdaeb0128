/*
 * Design-time holder of settable lists for binding previews: two chart series collections, email
 * service providers and messages, all left unset here.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using galneTra.Communication.Standard.ViewModels.Messages;
using galneTra.Platform.ViewModels.Communication.ServiceProviders;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Shared.Operations;
using LiveChartsCore;

namespace galneTra.UI.Desktop.DesignData;

/// <summary>
/// Tells localization tooling to ignore this class's strings.
/// </summary>
[Localizable(false)]
internal class DesignLists
{
    public ObservableCollection<ISeries> BarSeries { get; set; }

    public ObservableCollection<ISeries> Series { get; set; }

    public List<EmailServiceProviderModel> Providers { get; set; }

    public List<MessageModel> Messages { get; set; }
}
