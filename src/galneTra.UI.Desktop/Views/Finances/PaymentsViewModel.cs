/*
 * Loads a student's payment records and tracks the screen state. A StudentId change that stays put
 * for 500 ms, differs from the last one and is not empty runs Command. Each returned item gets
 * CanWrite from the pay permission and is added to Items, while IsExecuting sets UxState.
 */
using galneTra.App.Sdk.Finances;

using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.UI.Desktop.ViewModels;

using ReactiveUI;

using galneTra.Platform.Geo.Standard;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Views.Finances;

public class PaymentsViewModel:ReactiveListView<InvoiceItemModel, BillingPlanModel>
{
	Id? _studentId;

	public PaymentsViewModel()
	{
		Title = Lang.Payments;
		TitleText = Lang.No_Payment_yet;
		
		UxState = UxState.NoSearch;
		
		Command = Of(() => App.GetOrDefault<InvoiceItemClient>()
			.Query(_studentId ?? Id.Empty,
				e => e.StudentId = _studentId),
			
			
			this.WhenAnyValue(e => e.StudentId)
				.Select(e => !e.IsEmpty()),

			item => 
			{
				item.CanWrite = App.Has<PaymentModel>(EntityAction.Pay);
				
				Items.Add(item);
			});
		

		// Loading shows only while running with no items shown; afterwards it is ListView if any
		// item arrived, else NoSearch.
		Command.IsExecuting.Subscribe(e => 
			UxState = e && !Items.Any() 
				? UxState.Loading 
				: Items.Any() ? UxState.ListView : UxState.NoSearch);

		// Quick successive selections collapse into one query.
		this.WhenAnyValue(e => e.StudentId)
			.Throttle(TimeSpan.FromMilliseconds(500),RxApp.MainThreadScheduler)
			.DistinctUntilChanged()
			.Where(e => !e.IsEmpty())
			.Select(_ => Unit.Default)
			.InvokeCommand(Command);

		Command.Subscribe();
	}


	public Id? StudentId
	{
		get => _studentId;
		set => this.RaiseAndSetIfChanged(ref _studentId , value);
	}
}
