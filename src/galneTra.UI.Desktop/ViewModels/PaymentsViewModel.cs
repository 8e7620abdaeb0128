/*
 * Lists a student's invoice items and loads them whenever a non-empty StudentId settles. Command
 * comes from the base Of helper, with a query delegate and a gate that needs a non-empty id. Id
 * changes are de-duplicated, throttled by 500 ms and filtered before they invoke the command.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Extensions;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Account;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.UI.Desktop.Views.Account;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public class PaymentsViewModel : ReactiveListView<InvoiceItemModel,BillingPlanModel>
{
    Id? _studentId;
  

    public PaymentsViewModel()
    {
        Title = Lang.Payments;
        TitleText = Lang.No_Payment_yet;
        // The screen starts in the Empty state, with the no-payment text, until the first load.
        UxState = UxState.Empty;
        Command = Of(() => App.GetOrDefault<InvoiceItemClient>().Query(_studentId ?? Id.Empty), this.WhenAnyValue(e => e.StudentId).Select(e => !e.IsEmpty()));
        this.WhenAnyValue(e => e.StudentId).DistinctUntilChanged().Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .Where(e => !e.IsEmpty()).Select(_ => Unit.Default).InvokeCommand(Command);
    }

    public Id? StudentId
    {
        get => _studentId;
        set => this.RaiseAndSetIfChanged(ref _studentId, value);
    }
}
