/*
 * Carries a contact-us message: the sender's name, the message text and a postal address, with a
 * one-line text form for display or logging.
 */
namespace galneTra.Platform.ViewModels.Portal
{
    using galneTra.Platform.Models.Social;

    public record ContactUsDetails
    {
        #region Properties

        public string Name { get; set; }

        public string Message { get; set; }

        public Address Address { get; set; }

        #endregion

        #region Methods

        #region Overriden

        public override string ToString()
        {
            // Joins the name, message, company, city, country, zip and street in that order with "
            // - " between them, and leaves the address parts empty when Address is null.
            return $"{Name} - {Message} - {Address?.Company} - {Address?.City} - {Address?.Country} - {Address?.Zip} - {Address?.Street}";
        }

        #endregion

        #endregion
    }
}
