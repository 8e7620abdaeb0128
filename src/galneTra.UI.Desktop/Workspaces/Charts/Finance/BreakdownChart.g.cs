namespace galneTra.UI.Desktop.Workspaces.Charts.Finance {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel.DataAnnotations;
    using System.Windows.Markup;
    using galneTra.Platform.Standard.Models.Identifier;
    using System.Collections.ObjectModel;
    using CommunityToolkit.Mvvm.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using galneTra.Academics.ViewModels.Resources;
    using ReactiveUI;
    using System.Reactive.Linq;
    using galneTra.Platform.Standard.Models.Shared.Enums;
    using galneTra.UI.Desktop.Shared.Extensions;
    using galneTra.Academics.ViewModels.Finances.Shared;
    using System.Linq;
    
    
    /// <summary>
    /// BreakdownChart
    /// </summary>
    [CommunityToolkit.Mvvm.ComponentModel.ObservableObjectAttribute()]
    public partial class BreakdownChart : System.Windows.Controls.UserControl, galneTra.Platform.Standard.Models.Definition.Shared.IRefresh {
        [CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute()]
        private Id _campaignId;
        
        [CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute()]
        private ObservableCollection<BalanceHierarchy> _items = new ObservableCollection<BalanceHierarchy>();
        
        [CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute()]
        private string _titleText = R.Financial_Breakdown;
        
        [CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute()]
        private UxState _uxState;

        public BreakdownChart() {
            this.InitializeComponent();
            this.DataContext = this;

            this.WhenVisible(() =>
            {
                this.WhenAnyValue(e => e.CampaignId)
                    .Throttle(TimeSpan.FromMilliseconds(500))
                    .DistinctUntilChanged()
                    .Where((e) =>
                    {
                        if (e.IsEmpty)
                        {
                            UxState = UxState.Data;
                        }
                        return !e.IsEmpty;
                    })
    .Subscribe(_ => Refresh());
            });
        }

        public async void Refresh()
        {
            try
            {
                UxState = UxState.Loading;

                var financeClient = App.Get<galneTra.App.Sdk.Finances.FinanceClient>();

                var result = await financeClient.Breakdown(e =>
                {
                    e.CampaignId = CampaignId;
                });

                var list = result?.Children;

                if (list != null && list.Count > 0)
                {
                    Dispatcher.Invoke(() =>
                    {
                        Items = new ObservableCollection<BalanceHierarchy> { result };
                        UxState = UxState.Data;
                    });
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        Items.Clear();
                        UxState = UxState.NoData;
                    });
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(() => UxState = UxState.Error);
                galneTra.Academics.WPF.Shared.Logging.WpfLogger.Log(ex);
            }
        }
    }
}
