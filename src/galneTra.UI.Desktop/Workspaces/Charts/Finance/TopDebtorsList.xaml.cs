/*
 * Shows up to five debtors for a campaign as named money values. Once the control is visible, it
 * watches CampaignId, waits for 500 ms without a change, drops repeated ids, and calls Refresh for
 * each non-empty id. Refresh fetches the debtors from the finance client, then rebuilds Items on
 * the dispatcher thread, moving UxState from Loading to Visible, Empty or Error.
 */
using System.Reactive.Linq;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CommunityToolkit.Mvvm.ComponentModel;
using Humanizer;
using ReactiveUI;
using Currencies = galneTra.Platform.Standard.Models.Currencies;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance;

/// <summary>The <see cref="TopDebtorsList"/> workspace.</summary>
[ObservableObject]
public partial class TopDebtorsList:IRefresh
{
	[ObservableProperty] private Id _campaignId;
	[ObservableProperty] private UxState _uxState;

	[ObservableProperty] private string _titleText = R.Top_Debtors;

	[ObservableProperty]
	private ObservableCollection<NamedValue<Currencies.MoneyModel>> _items = [];

	/// <summary>Creates a new instance of <see cref="TopDebtorsList"/>.</summary>
	public TopDebtorsList()
	{
		InitializeComponent();
		// The control is its own binding source, so the XAML binds to the generated properties.
		DataContext=this;

		this.WhenVisible(()=>
		{
			this.WhenAnyValue(e=>e.CampaignId)
				.Throttle(TimeSpan.FromMilliseconds(500))
				.DistinctUntilChanged()
				.Where(e =>
				{
					// An empty id skips loading and marks the control Visible, leaving any earlier
					// Items in place.
					if(e.IsEmpty) UxState=UxState.Visible;
					return !e.IsEmpty;
				})
				.Subscribe(_ => Refresh());
		});
	}

	/// <inheritdoc/>
	public async void Refresh()
	{
		// Refresh is async void, so its failures must be caught here because no caller can await
		// them.
		try
		{
			UxState=UxState.Loading;

			List<NamedValue<Currencies.MoneyModel>> debtors=await App
				.Get<FinanceClient>()
				.Debtors(e =>
				{
					e.CampaignId=CampaignId;
				}, e =>
				{
					e.Take=5;
				})
				.ToListAsync();

			// Throttle emits off the UI thread, so Refresh may run there too; changes to the bound
			// collection are sent to the dispatcher.
			Dispatcher.Invoke(()=>
			{
				Items.Clear();
				foreach(NamedValue<Currencies.MoneyModel> debtor in debtors)
				{
					Items.Add(debtor);
				}

				// If the fetch returns zero debtors, the state becomes Empty; three debtors give
				// Visible.
				UxState=Items.Count>0?UxState.Visible:UxState.Empty;
			});
		}
		catch(Exception exception)
		{
			Dispatcher.Invoke(()=>UxState=UxState.Error);
			WpfLogger.Log(exception);
		}
	}
}
