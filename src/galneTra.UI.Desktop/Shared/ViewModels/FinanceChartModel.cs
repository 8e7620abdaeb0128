/*
 * Holds the settings and captions for a finance chart: the organization, the time span (monthly by
 * default) and the interval labels. Each of these raises change notifications through
 * RaiseAndSetIfChanged, and the caption strings are taken from resources.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System.Reactive;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class FinanceChartModel
    : ReactiveModelView {

    private string[] _intervals;
    private Id _organizationId;
    private TimeInterval _span = TimeInterval.Monthly;

    public FinanceChartModel(
        FinanceClient client,
        SchoolClient schools) {

        Title = R.School_Fee;
    }

    /// <summary>
    /// Caption defaults come from resources and can be replaced. These auto-property setters raise
    /// no change notification, so a binding is not told when a caption changes.
    /// </summary>
    public string SchoolFeesString { get; set; } = R.School_Fee;
    public string PaychecksString { get; set; } = R.Paychecks;
    public string ExpensesString { get; set; } = R.Expenses;
    public string IncomesString { get; set; } = R.Incomes;
    public string NetString { get; set; } = R.Net;

    public Id OrganizationId {
        get => _organizationId;
        set => this.RaiseAndSetIfChanged(
            ref _organizationId, value);
    }

    public TimeInterval Span {
        get => _span;
        set => this.RaiseAndSetIfChanged(
            ref _span, value);
    }

    public string[] Intervals {
        get => _intervals;
        set => this.RaiseAndSetIfChanged(
            ref _intervals, value);
    }

    protected internal ReactiveCommand<Unit, Unit> Refresh {
        get;
    }
}
