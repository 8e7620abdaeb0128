/*
 * Describes a delivery order: an optional staff member and product, a name, and the sets of
 * student, staff, group, track and schedule ids that receive it. It also carries SMS or e-mail
 * details and the items to deliver. The constructor gives every recipient set and the item list an
 * empty collection, so callers can add to them right away.
 */
namespace galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order
{
    using galneTra.Platform.Models.Communication;
    using galneTra.Platform.Standard.Models.Indentifier;
    using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Item;

    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public record CreateDeliveryForm : UpdateDeliveryForm
    {
        #region Ctor
        /// <summary>
        /// Recipient sets are HashSets, so an id added twice is kept once, as judged by Id's
        /// equality. SmsDetails and EmailDetails are not set here and stay null until assigned.
        /// </summary>
        public CreateDeliveryForm()
        {
            Students = new HashSet<Id>();
            Staffs = new HashSet<Id>();
            Groups = new HashSet<Id>();
            Tracks = new HashSet<Id>();
            Schedules = new HashSet<Id>();

            Items = new ObservableCollection<CreateDeliveryItemForm>();
        }

        #endregion


        #region Properties

        #region StaffId
        public Id? StaffId { get; set; }
        #endregion

        #region ProductId
        public Id? ProductId { get; set; }
        #endregion

        #region ProductNumber
        public string ProductNumber { get; set; }
        #endregion

        #region Name
        public string Name { get; set; }
        #endregion

        #region Students
        public HashSet<Id> Students { get; set; }
        #endregion

        #region Staffs
        public HashSet<Id> Staffs { get; set; }
        #endregion

        #region Groups
        public HashSet<Id> Groups { get; set; }
        #endregion

        #region Tracks
        public HashSet<Id> Tracks { get; set; }
        #endregion

        #region Schedules
        public HashSet<Id> Schedules { get; set; }
        #endregion

        #region SmsDetails
        public SmsDeliveryDetails SmsDetails { get; set; }
        #endregion

        #region EmailDetails
        public EmailDeliveryDetails EmailDetails { get; set; }
        #endregion

        #region Items
        public ObservableCollection<CreateDeliveryItemForm> Items { get; set; }
        #endregion

        #endregion
    }
}
