/*
 * Holds one student's accounting figures as display strings and chart collections, and each setter
 * goes through RaiseAndSetIfChanged so that bound views update. Refresh runs the base refresh
 * first and then starts the chart command, whose results are date-to-money pairs.
 */
using Humanizer;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.Geo.Standard;
using LiveChartsCore;
using LiveChartsCore.Drawing;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;

namespace galneTra.UI.Desktop.ViewModels;

public sealed class AccountingCardViewModels : ReactiveModelView
{
    #region Fields
    private Id _studentId;
    private string _totalPaid;
    private string _totalDue;
    private string _advancement;
    private List<string> _installsDates;
    private ObservableCollection<ISeries> _pieChart;
    private ObservableCollection<ISeries> _installsChart;
    private MoneyModel _paid;
    private MoneyModel _due;
    #endregion

    #region Props
    public Id StudentId
    {
        get => _studentId;
        // RaiseAndSetIfChanged raises a notification only when the new value differs, so assigning
        // an equal Id leaves bindings untouched.
        set => this.RaiseAndSetIfChanged(ref _studentId, value);
    }
    public string TotalPaid
    {
        get => _totalPaid;
        set => this.RaiseAndSetIfChanged(ref _totalPaid, value);
    }
    public string TotalDue
    {
        get => _totalDue;
        set => this.RaiseAndSetIfChanged(ref _totalDue, value);
    }
    public string Advancement
    {
        get => _advancement;
        set => this.RaiseAndSetIfChanged(ref _advancement, value);
    }
    /// <summary>
    /// Only replacing the list notifies the view, because a List&lt;string&gt; raises no events
    /// when items are added or removed in place.
    /// </summary>
    public List<string> InstallsDates
    {
        get => _installsDates;
        set => this.RaiseAndSetIfChanged(ref _installsDates, value);
    }
    #endregion
    #region Charts
    public ObservableCollection<ISeries> PieChart
    {
        get => _pieChart;
        set => this.RaiseAndSetIfChanged(ref _pieChart, value);
    }
    public ObservableCollection<ISeries> InstallsChart
    {
        get => _installsChart;
        set => this.RaiseAndSetIfChanged(ref _installsChart, value);
    }
    /// <summary>
    /// XAxes and YAxes raise no property change, so a new collection assigned after binding goes
    /// unseen, though edits inside the collections still notify.
    /// </summary>
    public ObservableCollection<Axis> XAxes { get; set; }

    public ObservableCollection<Axis> YAxes { get; set; }
    #endregion

    #region Commands
    public ReactiveCommand<Unit, KeyValuePair<DateTimeOffset, MoneyModel>> RefreshCharts { get; }
    #endregion
    protected internal override void Refresh()
    {
        base.Refresh();
        // Execute in ReactiveUI returns a cold observable, so the command runs only once Subscribe
        // is called.
        RefreshCharts.Execute().Subscribe();
    }

    public string TotalPaidString { get; set; }
    public string TotalDueString { get; set; }
    public string AdvancementString { get; set; }
}
