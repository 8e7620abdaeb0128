using System.Linq;
using System.Windows;
using galneTra.App.Sdk.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Finance;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using System.Linq.Expressions;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance
{
    public partial class RecentPaymentsFeed : ListViewBase<
        PaymentClient, PaymentModel>
    {
        #region Attributes

        /// <summary>
        /// The default title is the localized resource, and a binding can replace it.
        /// </summary>
        private string title = R.Recent_Payments;
        private Id campaignId;

        #endregion Attributes

        #region Constructors

        public RecentPaymentsFeed()
        {
            InitializeComponent();

            // The server is asked for at most 4 payments and the InvoiceId filter runs afterwards,
            // so the card can show fewer than 4 when some of them have no invoice.
            // With no campaign picked yet, the payments of every campaign of the book are listed.
            this.From(
                asyncEnumerable: () => _client.All(
                    false,
                    e => e.AccountBookId = ((galneTra.Platform.ViewModels.Security.OrganizationSpace)
                        App.Settings.Workspace!).AccountBookId,
                    e => e.CampaignId = CampaignId.IsEmpty ? null : CampaignId,
                    e => e.Take = 4)
                    .Where(e => e.InvoiceId.HasValue),
                control: this)
                .OnItem(item => item)
                    .SubscribeWhenVisible(e => e.CampaignId);
        }

        #endregion Constructors

        #region Properties

        public string TitleText
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public Id CampaignId
        {
            get => campaignId;
            set => SetProperty(ref campaignId, value);
        }

        #endregion Properties
    }
}
