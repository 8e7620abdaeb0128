/*
 * Carries the input for creating a delivery batch: recipients chosen by id from students, staffs,
 * groups, tracks and schedules, optional SMS or email details, and explicit delivery items, on top
 * of the update form's fields.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Communication.Deliveries;
using galneTra.Platform.ViewModels.Communication.Deliveries.Details;
using System.Collections.ObjectModel;

namespace galneTra.Academics.Models.Deliveries;

public record DeliveryBatchCreateForm : DeliveryBatchUpdateForm
{
    public Id? StaffId { get; set; }

    public Id? ProductId { get; set; }

    public string? ProductNumber { get; set; }

    public string? Name { get; set; }

    /// <summary>
    /// HashSet keeps each id once, even if it is added twice.
    /// </summary>
    public HashSet<Id> Students { get; set; } = [];

    public HashSet<Id> Staffs { get; set; } = [];

    public HashSet<Id> Groups { get; set; } = [];

    public HashSet<Id> Tracks { get; set; } = [];

    public HashSet<Id> Schedules { get; set; } = [];

    public SmsDeliveryDetails? SmsDetails { get; set; }

    public EmailDeliveryDetails? EmailDetails { get; set; }

    public ObservableCollection<DeliveryItemCreateForm> Items { get; set; } = new();
}
