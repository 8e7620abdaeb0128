/*
 * Holds string constants for four products; each nested struct pairs a short lowercase identifier
 * with a human-readable display name, usable wherever a constant expression is required.
 */
namespace galneTra.Portal.ViewModels.Definitions
{
    public struct KnownProducts
    {
        public struct Cloud
        {
            /// <summary>
            /// The identifier differs from the display name, so the two are not interchangeable.
            /// </summary>
            public const string Number = "cloud";
            public const string Name = "galneTra Cloud";
        }

        public struct Email
        {
            public const string Number = "email";
            public const string Name = "Email";
        }

        public struct Server
        {
            public const string Number = "server";
            public const string Name = "galneTra Server";
        }

        public struct Sms
        {
            public const string Number = "sms";
            public const string Name = "Sms";
        }
    }
}
