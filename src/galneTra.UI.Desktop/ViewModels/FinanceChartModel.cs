/*
 * Holds what a school finance chart binds to: localized labels for fees, paychecks, expenses,
 * incomes and net, plus the selected school, time span and interval names. The labels are plain
 * auto-properties without change notification, so replacing one after binding does not refresh the
 * view. SchoolId, Span and Intervals raise change notifications through RaiseAndSetIfChanged. The
 * constructor only sets the title.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Standard.Charts;
using galneTra.Platform.Models.Standard.Finances;
using galneTra.Platform.Models.Standard.Schools;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Indentifier;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

/// <summary>
/// Represents the data and state required to display financial information in a chart, including the labels for
/// school fees, paychecks, expenses, incomes and net values, and the selected school, time span and intervals.
/// </summary>
/// <remarks>Changes to key properties such as SchoolId, Span, and Intervals will trigger property changed
/// notifications for data binding.</remarks>
public class FinanceChartModel : ReactiveModelView
{
    /// <summary>
    /// Gets or sets the label used for school fees.
    /// </summary>
    public string SchoolFeesString { get; set; } = Lang.School_Fee;

    /// <summary>
    /// Gets or sets the label used for paychecks.
    /// </summary>
    public string PaychecksString { get; set; } = Lang.Paychecks;

    /// <summary>
    /// Gets or sets the label used for expenses.
    /// </summary>
    public string ExpensesString { get; set; } = Lang.Expenses;

    /// <summary>
    /// Gets or sets the label used for incomes.
    /// </summary>
    public string IncomesString { get; set; } = Lang.Incomes;

    /// <summary>
    /// Gets or sets the label used for the net value.
    /// </summary>
    public string NetString { get; set; } = Lang.Net;

    /// <summary>
    /// Initializes a new instance of the FinanceChartModel class with the specified finance and school clients.
    /// </summary>
    /// <param name="client">The client used to retrieve financial data for charting and reporting.</param>
    /// <param name="schools">The client used to access school information and related data required for financial analysis.</param>
    public FinanceChartModel(FinanceClient client, SchoolClient schools)
    {
        // The title starts with the same localized text as SchoolFeesString.
        Title = Lang.School_Fee;
    }


    private Id _schoolId;

    /// <summary>
    /// Gets or sets the unique identifier of the school associated with this instance.
    /// </summary>
    /// <remarks>Setting this property triggers property changed notifications for data binding scenarios,
    /// enabling automatic updates when the school ID changes.</remarks>
    public Id SchoolId
    {
        get => this._schoolId;
        // A notification is raised only when the new Id differs from the stored one.
        set => this.RaiseAndSetIfChanged(ref this._schoolId, value);
    }

    
    /// <summary>
    /// Yearly is the starting value and is set on the field directly, so no change notification is
    /// raised for it.
    /// </summary>
    private TimeInterval _span = TimeInterval.Yearly;
    /// <summary>
    /// Gets or sets the time interval used to define the period for the chart display.
    /// </summary>
    public TimeInterval Span
    {
        get => this._span;
        set => this.RaiseAndSetIfChanged(ref this._span, value);
    }

    
    private string[] _intervals;
    /// <summary>
    /// Gets or sets the collection of interval names represented as strings.
    /// </summary>
    /// <remarks>Setting this property replaces the existing collection with the provided
    /// array.</remarks>
    public string[] Intervals
    {
        get => this._intervals;
        // Arrays compare by reference here: editing elements of the current array or assigning the
        // same instance raises nothing, while a new array with equal contents does raise a
        // notification.
        set => this.RaiseAndSetIfChanged(ref this._intervals, value);
    }

    /// <summary>
    /// The property is get-only, so it can be given a value only during construction; it is visible
    /// to derived types and to the same assembly.
    /// </summary>
    protected internal ReactiveCommand<Unit, Unit> Refresh { get; }
}
