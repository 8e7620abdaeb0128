/*
 * Keeps the staff and date-range filter as observable properties and forwards every change to the
 * embedded operation list, which does the querying and display; Refresh just passes through to it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using ReactiveUI;
using System;
using System.Reactive;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Views.Accounts
{
    /// <summary>
    /// Interaction logic for AuditView.xaml
    /// </summary>
    [ObservableObject]
    public partial class AuditView : UserControl, Platform.WPF.IView
    {
        [ObservableProperty]
        private Id _staffId;

        /// <summary>
        /// DateTime.Today is midnight, so the default start falls exactly on a day boundary seven
        /// days back.
        /// </summary>
        [ObservableProperty] 
        private DateTime _startOn = DateTime.Today.AddDays(-7);

        [ObservableProperty]
        private DateTime _endsOn = DateTime.Today.EndOfDay();
        
        public AuditView()
        {
            InitializeComponent();
            Tracky.TrackPageView(this);

            // WhenAnyValue emits once on subscription, so the child receives the default filter
            // before any edit, then again whenever any of the three properties changes.
            this.WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn)
                .Subscribe(_ =>
                {

                    _operation_view.StaffId = StaffId;
                    _operation_view.StartOn = StartOn;
                    _operation_view.EndsOn = EndsOn;
                });
        }

        public void Refresh()
        {
            _operation_view.Refresh();
        }
    }
}
