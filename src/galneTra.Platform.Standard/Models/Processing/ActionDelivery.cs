/*
 * Holds one delivery of an entity action: its quantity, route, state, send and delivery times,
 * reference, money amount and error. Every property is a plain read-write accessor over its own
 * backing field, with no checks.
 */
using galneTra.Platform.Standard.Models.Currencies;

namespace galneTra.Platform.Standard.Models.Processing
{
    public record ActionDelivery : IActionDelivery
    {
        private int _quantity;
        private string? _route;
        private EntityAction _action;
        private ActionState _state;
        private DateTimeOffset? _sentOn;
        private DateTimeOffset? _deliveredOn;
        private string? _reference;
        private Money? _amount;
        private Error? _error;

        public int Quantity { get => _quantity; set => _quantity = value; }

        public string? Route { get => _route; set => _route = value; }

        public EntityAction Action { get => _action; set => _action = value; }

        public ActionState State { get => _state; set => _state = value; }

        public DateTimeOffset? SentOn { get => _sentOn; set => _sentOn = value; }

        public DateTimeOffset? DeliveredOn { get => _deliveredOn; set => _deliveredOn = value; }

        public string? Reference { get => _reference; set => _reference = value; }

        /// <summary>
        /// Amount and Error are virtual, so a derived record can override how they are read or
        /// stored.
        /// </summary>
        public virtual Money? Amount { get => _amount; set => _amount = value; }

        public virtual Error? Error { get => _error; set => _error = value; }
    }
}
