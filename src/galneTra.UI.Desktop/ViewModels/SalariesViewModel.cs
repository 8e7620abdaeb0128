/*
 * Shows one staff member's salary list. A command fetches salaries for the current staff id. A
 * pipeline on StaffId waits until the id has held steady for 500 ms, skips repeats and then
 * invokes that command. The command's can-execute stream also puts the view into the loading state
 * whenever the id is default.
 */
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Salaries;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.ViewModels
{
    public class SalariesViewModel : ReactiveListView<SalaryModel>
    {
        /// <summary>
        /// The command reads this field when it runs, so the fetch uses the id current at that
        /// moment.
        /// </summary>
        private Id _staffId;

        public SalariesViewModel(SalaryClient salary)
        {
            Title = Lang.Salaries;

            // Command to load the salaries; it can run only once a staff member is set.
            Command = Of(() => salary.All(_staffId),
                this.WhenAnyValue(e => e.StaffId)
                .Select(e =>
                {
                    // A default id means no staff member is chosen, so the view stays loading and
                    // InvokeCommand skips the command.
                    if(e == default) {
                        UxState = UxState.Loading;
                        return false;
                    }

                    return true;
                }), null, null);

            // Whenever the StaffId property changes, reload the salaries.
            this.WhenAnyValue(e => e.StaffId)
                .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler) // Debounce to avoid rapid successive requests
                .DistinctUntilChanged()  // Only reload when StaffId actually changes
                .Select(_ => Unit.Default)  // Transform to Unit
                .InvokeCommand(Command);
        }

        /// <summary>
        /// This raises a change notice only when the value differs, which feeds both pipelines
        /// above.
        /// </summary>
        public Id StaffId { get => _staffId; set => this.RaiseAndSetIfChanged(ref _staffId, value); }
    }
}
