/*
 * Loads a student's invoices into a list: setting StudentId enables the command and, after a 500
 * ms throttle on the main-thread scheduler, repeated-value filtering and an empty-id check,
 * invokes it. Each loaded invoice is copied with the write permission that was checked once at
 * construction, and OnLoaded is raised by the completion callback.
 */
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Finance;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Platform.Finances;

public class PaymentsViewModel : ReactiveListView<InvoiceModel, GroupPaymentPlanModel, GroupPaymentPlanClient>
{
    private Id? _studentId;
    public EventHandler? OnLoaded { get; set; }

    public Id? StudentId { get => _studentId; set => this.RaiseAndSetIfChanged(ref _studentId, value); }

    public PaymentsViewModel()
    {
        Title = R.Payments;
        TitleText = R.No_Payment_yet;
        UxState = UxState.NoData;
        // Evaluated once here, so a permission change after construction does not reach items
        // loaded later.
        var canWrite = App.Has(EntityKind.Of<PaymentModel>(), EntityAction.Write, default);

        Command = Of(() => App.GetOrDefault<InvoiceClient>().ByStudent(_studentId), this.WhenAnyValue(e => e.StudentId).Select(e => !e.IsEmpty()), item =>
        {
            Items.Add(item with
            {
                CanWrite = canWrite
            });
        }, () => OnLoaded?.Invoke(this, EventArgs.Empty));

        // Loading shows only while running with an empty list; e.g. running with 3 items already
        // present gives Ok, and finishing with none gives NoData.
        Command.IsExecuting.Subscribe(e => UxState = e && !Items.Any() ? UxState.Loading : Items.Any() ? UxState.Ok : UxState.NoData);

        //Refresh
        this.WhenAnyValue(e => e.StudentId).Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler).DistinctUntilChanged().Where(e => !e.IsEmpty()).Select(_ => Unit.Default).InvokeCommand(Command);
        Command.Subscribe();
    }
}
