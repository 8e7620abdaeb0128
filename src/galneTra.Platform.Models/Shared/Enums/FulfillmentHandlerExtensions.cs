namespace galneTra.Platform.Models.Shared.Enums
{
    /// <summary>
    /// Extensions for processor handlers.
    /// </summary>
    public static class FulfillmentHandlerExtensions
    {
        /// <summary>
        /// Checks if the value of a flag is set ot not.
        /// </summary>
        /// <param name="value">Backing value as enum.</param>
        /// <param name="flag">Flag we are inspecting.</param>
        /// <returns>True if flag is set, otherwise false.</returns>
        public static bool HasFlagFast(this FulfillmentHandler value, FulfillmentHandler flag)
            => (value & flag) != 0;
    }
}
